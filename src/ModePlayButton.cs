/*
 * Expands and collapses a mode button by tweening its own width, and shows the body panel at the
 * midpoint. isOpen flips as soon as an animation starts, and UIManager.IsLockClick stays true
 * until the second tween ends. A PlayAnimClick call during that time leaves the state unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class ModePlayButton : MonoBehaviour
{
    [SerializeField] private Image _imgIcon;
    [SerializeField] private Text txtDescription;                   //Unlock at level ..
    [SerializeField] private RectTransform _body;                    //background + info
    [SerializeField] private RectTransform _rectButton;

    private ButtonAnimation _button;
    private bool isOpen;

    //setting
    private const float showWidth = 900;
    private const float hideWidth = 163;
    private const float timeShow = 0.5f;

    private void Awake()
    {
        _button = _button ?? GetComponentInChildren<ButtonAnimation>();
    }

    public bool PlayAnimClick()
    {
        // While locked, the current state is returned unchanged, so callers see no toggle.
        if (UIManager.IsLockClick) return isOpen;

        if (isOpen)
        {
            HideButton();
        }
        else
        {
            ShowButton();
        }

        return isOpen;
    }

    public void ShowButton()
    {
        if (!isOpen)
        {
            isOpen = !isOpen;
            UIManager.IsLockClick = true;

            RectTransform rect = gameObject.GetComponent<RectTransform>();
            // Stops any tween still running on this rect so two width tweens cannot overlap.
            rect.DOKill();

            // Two linear stages of 0.25 s each: the width goes to 450, then the body is shown and
            // the width grows to showWidth (900); the height is kept.
            rect.DOSizeDelta(new Vector2(450, rect.rect.height), 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                ShowInfo();
                rect.DOSizeDelta(new Vector2(showWidth, rect.rect.height), 0.25f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    UIManager.IsLockClick = false;
                });
            });
        }
    }

    public void HideButton()
    {
        if (isOpen)
        {
            isOpen = !isOpen;
            UIManager.IsLockClick = true;

            RectTransform rect = gameObject.GetComponent<RectTransform>();
            rect.DOKill();

            // Mirror of ShowButton: shrink to 450, hide the body, then shrink to hideWidth (163).
            rect.DOSizeDelta(new Vector2(450, rect.rect.height), 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                HideInfo();
                rect.DOSizeDelta(new Vector2(hideWidth, rect.rect.height), 0.25f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    UIManager.IsLockClick = false;
                });
            });
        }
    }

    public void SetIcon(Sprite icon)
    {
        if (icon != null)
        {
            _imgIcon.sprite = icon;
            // A null sprite leaves the current icon as it is.
            _imgIcon.SetNativeSize();
        }
    }

    public void SetInfo(int levelUnlock)
    {
        // Level 7 shows "Unlock At Level 7".
        txtDescription.text = "Unlock At Level " + levelUnlock;
    }

    public void ShowInfo()
    {
        _body.gameObject.SetActive(true);
    }

    public void HideInfo()
    {
        _body.gameObject.SetActive(false);
    }

    public void SetListenerAction(UnityAction action)
    {
        // Looks the button up lazily in case this runs before Awake; if none is found, the action
        // is not registered.
        if (_button == null) _button = _button ?? GetComponentInChildren<ButtonAnimation>();
        if (_button != null)
        {
            _button.onClick.AddListener(action);
        }
    }
}
