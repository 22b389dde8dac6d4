/*
 * Draws a boss health bar split into stacked layers of _baseHpPer each, with an "xN" label for the
 * layers left and a color per layer taken from _colorChange. InitHpBar resets and shows the bar.
 * Each UpdateHp call recomputes the layer and fill, flashes the bar white and back, and hides the
 * bar at zero health. Hide also runs on OnStopGame, which is registered in Awake and removed in
 * OnDestroy.
 */
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class BossHpBar : MonoBehaviour {

    [SerializeField] private float _baseHpPer = 1000;

    public Image Progress;
    [SerializeField] private Text _currentHpMulti;
    [SerializeField] private Color[] _colorChange;
    private Color _layerColor;
    private int _currentIndex;
    private Tween _flash;

    private void Awake () {
        EventDispatcher.AddListener<GameEvent.OnStopGame> (Hide);
    }

    private void OnDestroy () {
        EventDispatcher.RemoveListener<GameEvent.OnStopGame> (Hide);
    }

    public void InitHpBar (float numberHpBar = 1000) {
        // A running flash is killed so that its return leg cannot repaint the old layer color over
        // the new one.
        if (_flash != null)
            _flash.Kill ();
        _flash = null;
        // The layer count rounds up, so 1500 total with 1000 per layer shows x2.
        _currentIndex = Mathf.CeilToInt (numberHpBar / _baseHpPer);
        _currentHpMulti.text = "x" + _currentIndex.ToString ();
        gameObject.SetActive (true);
        Progress.color = GetColor ();
        _layerColor = GetColor ();
        Progress.fillAmount = 1f;
    }

    public void Hide () {
        gameObject.SetActive (false);
    }

    public void UpdateHp (float currentHp, float baseHp) {
        if (currentHp <= 0) {
            _currentHpMulti.text = string.Empty;
            Progress.fillAmount = 0;
            gameObject.SetActive (false);
        } else {

            _currentIndex = Mathf.CeilToInt (currentHp / _baseHpPer);
            // layerSize is the size of the current top layer, clamped to 0 to _baseHpPer, so a partial
            // top layer fills the bar completely.
            float layerSize = Mathf.Clamp (baseHp - _baseHpPer * (_currentIndex - 1), 0, _baseHpPer);

            // Health left inside the current layer over its size. With 2500 current and 1000 per
            // layer this is 500 / 1000; an exact multiple such as 2000 fills the bar.
            float value = (currentHp - (_currentIndex - 1) * _baseHpPer) / layerSize;

            Color color = GetColor ();

            FlashTheBar ();
            // The label text serves as the record of the last layer index, so color and label
            // change only when the layer changes.
            if (_currentHpMulti.text != ("x" + _currentIndex.ToString ())) {
                Progress.color = color;
                _layerColor = color;
                _currentHpMulti.text = "x" + _currentIndex.ToString ();
            }
            Progress.fillAmount = value;
        }
    }

    private Color GetColor () {
        // The index is clamped into the array: with five colors, index 0 or less gives the first,
        // 1 to 3 map directly, and 4 or more give the last.
        if (_currentIndex <= 0) {
            return _colorChange[0];
        } else if (_currentIndex >= _colorChange.Length - 1) {
            return _colorChange[_colorChange.Length - 1];
        } else {
            return _colorChange[_currentIndex];
        }
    }

    private void FlashTheBar () {
        if (_flash != null)
            return;

        // Only one flash runs at a time. The return leg reads _layerColor when it starts, so a
        // layer change during the flash still ends on the new color.
        _flash = Progress.DOColor (Color.white, 0.05f).OnComplete (() => {
            _flash = Progress.DOColor (_layerColor, 0.05f).OnComplete (() => {
                _flash.Kill ();
                _flash = null;
            });
        });
    }

    [ContextMenu ("Change transparent")]
    private void InitColor () {
        for (int i = 0; i < _colorChange.Length; i++) {
            _colorChange[i].a = 1;
        }
    }
}
