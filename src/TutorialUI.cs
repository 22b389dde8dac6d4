/*
 * Shows one tutorial step as an overlay: a copy of the step's target, or an image of its sprite,
 * is placed over the real target and follows it each frame, while the step's descriptions are
 * typed out one by one. Taps on the copy finish or advance the text, and once every description is
 * shown the copy is revealed; tapping it then runs the real action, hides the overlay, destroys
 * the copy and calls the finish callback. Skip tears down the same way and asks TutorialController
 * to finish the step.
 */
using Sydelio.Common;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialUI : MonoBehaviour
{
    private GameObject _duplicateButton;
    private Tutorial _tutorialShow;
    [SerializeField]
    private Text _text;
    [SerializeField]
    private Image _borderText;
    [SerializeField]
    private GameObject _npc;
    [SerializeField]
    private GameObject _skip;
    private Tween _textTween;
    private Action _actionNeedToFinish;
    private int _indexDescription;
    private bool _isFinishOnceDescription;
    /// <summary>
    /// _indexDescription rises by one as each text finishes, so with 3 descriptions this is true
    /// for indexes 0 to 2.
    /// </summary>
    private bool HasDescription => _indexDescription < _tutorialShow.Descriptions.Length;
    private bool FinishDescription => _indexDescription > _tutorialShow.Descriptions.Length;

    private void Update()
    {
        if (_duplicateButton) {
            // Keeps the copy over the real target even if the target moves.
            _duplicateButton.transform.position = _tutorialShow.Target.transform.position;
        }
    }

    public void Show(Tutorial tutorial, Action finishTutorial)
    {
        // A copy left from the previous step is removed first.
        if(_duplicateButton) Destroy(_duplicateButton);
        _tutorialShow = tutorial;
        _indexDescription = 0;
        // No text is typing until ShowText starts one (a step may have none).
        _isFinishOnceDescription = true;
        _actionNeedToFinish = finishTutorial;
        if (_tutorialShow.Sprite)
        {
            _duplicateButton = new GameObject("FakeButton");
            _duplicateButton.transform.SetParent(transform, false);
            _duplicateButton.transform.position = _tutorialShow.Target.transform.position;
            var img = _duplicateButton.AddComponent<Image>();
            img.sprite = _tutorialShow.Sprite;
            img.SetNativeSize();
        }
        else
        {
            // Instantiate clones the target with its children and components under this overlay.
            _duplicateButton = Instantiate(_tutorialShow.Target, transform);
            _duplicateButton.name = "FakeButton";
            _duplicateButton.transform.position = _tutorialShow.Target.transform.position;
        }
        _skip.SetActive(_tutorialShow.IsSkip);
        var btn = _duplicateButton.GetComponent<ButtonAnimation>();
        if (!btn)
        {
            // A sprite image, or a clone without ButtonAnimation, gets one so it can be tapped.
            btn = _duplicateButton.AddComponent<ButtonAnimation>();
        }
        else
        {
            // The clone gets a click event of its own that runs the original's, so clicking it runs
            // the real action too while the tutorial's listeners go with the copy.
            btn.onClick = new Button.ButtonClickedEvent();
            btn.onClick.AddListener(_tutorialShow.Target.GetComponent<ButtonAnimation>().onClick.Invoke);
        }
        if (_tutorialShow.SideButton)
        {
            btn.canUseAni = false;
            // With a side button, the copy triggers that button's action and turns off its last
            // child (a sprite's image has none).
            btn.onClick = new Button.ButtonClickedEvent();
            btn.onClick.AddListener(_tutorialShow.SideButton.GetComponent<ButtonAnimation>().onClick.Invoke);
            if (btn.transform.childCount > 0)
                btn.transform.GetChild(btn.transform.childCount - 1).gameObject.SetActive(false);
        }

        btn.interactable = true;
        // Added after any action listener, so the real action runs before the text advances and
        // SetupButton decides whether to close.
        btn.onClick.AddListener(ButtonNextDescription);
        btn.onClick.AddListener(SetupButton);

        gameObject.SetActive(true);
        // While descriptions remain, the text, border and NPC show and the copy is hidden; with no
        // descriptions the copy shows at once.
        TurnOnWhatShow();
        ShowNext();
    }
    private void SetupButton()
    {

        // Closing destroys the copy and calls FinishTutorial, which advances the saved order. A
        // tap-scene copy's tap reaches here twice (through ButtonNextDescription too); only the
        // first, while this overlay is still up, closes.
        if (!HasDescription && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            Destroy(_duplicateButton);
            _actionNeedToFinish();
        }
    }

    public void ShowNext()
    {
        if (HasDescription)
        {
            ShowText(_tutorialShow.Descriptions[_indexDescription]);
        }
        else
        {
            // After the last description, the next call hides the text and reveals the copy.
            TurnOnWhatShow();
        }
    }

    private void TurnOnWhatShow()
    {
        _borderText.gameObject.SetActive(HasDescription);
        _text.gameObject.SetActive(HasDescription);
        _npc.gameObject.SetActive(HasDescription);
        _duplicateButton.gameObject.SetActive(!HasDescription);
    }

    public void ButtonNextDescription()
    {
        // For a tap-scene step, a call once the text is done and the copy is visible closes the
        // step.
        if (!HasDescription && _tutorialShow.IsTapScene && _duplicateButton.activeInHierarchy)
        {
            SetupButton();
        }
        if (!_isFinishOnceDescription)
        {
            // A tap mid-typing jumps to the full text; Complete(true) fires OnComplete, which
            // advances the index, so the next tap moves on.
            _textTween.Complete(true);
            return;
        }
        ShowNext();
    }

    private void ShowText(string description)
    {
        if (_textTween != null)
        {
            // Stops any earlier typing so two tweens do not write the same text.
            _textTween.Kill();
        }
        _isFinishOnceDescription = false;
        if (!_tutorialShow.IsPause)
        {
            _text.text = string.Empty;
            // Speed-based, so 50 is characters per second rather than a duration: a 100-character
            // line takes about 2 seconds.
            _textTween = _text.DOText(description, 50, false).SetEase(Ease.Linear)
                .SetSpeedBased()
                .OnComplete(() =>
                {
                    _indexDescription++;
                    _isFinishOnceDescription = true;
                });
        }
        else
        {
            // A pausing step sets timeScale to 0, which would stall a scaled tween, so the text
            // appears whole at once.
            _text.text = description;
            _indexDescription++;
            _isFinishOnceDescription = true;
        }

    }

    public void Skip()
    {
        if(_duplicateButton) Destroy(_duplicateButton);
        gameObject.SetActive(false);
        // Instance is unset when the controller's _isOpen is off, and then only the overlay
        // closes.
        if (TutorialController.Instance)
        {
            TutorialController.Instance.Skip();
        }
    }
}
