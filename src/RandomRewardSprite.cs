/*
 * While playing, cycles an Image through a sprite list at a fixed interval. After each change it
 * resizes the image to a set size, by width or by height.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RandomRewardSprite : MonoBehaviour {
    [SerializeField] Image _icon;
    [SerializeField] float _frameTime;
    [SerializeField] bool _setSizeFollowWidth;
    [SerializeField] int _size;
    [SerializeField] Sprite[] _icons;

    bool _isChangingIcon;
    float _countFrame;
    int _countChange;

    Action _setSize;

    void Reset() {
        _icon = GetComponent<Image>();
    }

    void Awake() {
        SetActionChangeSize();
    }

    /// <summary>
    /// The resize delegate is chosen once in Awake, so changing _setSizeFollowWidth later has no
    /// effect.
    /// </summary>
    void SetActionChangeSize() {
        if (_setSizeFollowWidth) {
            _setSize += () => {
                GameHelper.SetSizeFollowWidth(_icon, _size);
            };
            return;
        }
        _setSize += () => {
            GameHelper.SetSizeFollowHeight(_icon, _size);
        };
    }

    public void SetSprite(Sprite sprite) {
        _icon.sprite = sprite;
        _setSize();
    }

    public void Play() {
        _isChangingIcon = true;
    }
    public void Stop() {
        _isChangingIcon = false;
    }

    /// <summary>
    /// The timer starts at 0, so the first change comes on the first frame after Play, and the
    /// index is raised before use. With three icons the order is 1, 2, 0, 1. Stop keeps the index,
    /// so the next Play continues from there.
    /// </summary>
    void Update() {
        if (_isChangingIcon) {
            _countFrame -= Time.deltaTime;
            if (_countFrame < 0) {
                _countChange++;
                _icon.sprite = _icons[_countChange % _icons.Length];
                _setSize();
                _countFrame = _frameTime;
            }
        }
    }
}
