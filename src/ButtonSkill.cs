/*
 * Runs one skill button with a cooldown. UseItem acts only when CanUseItem passes; it then clears
 * CanThrowBomb and restarts CurrentTime at MaximumTime. The owner lowers CurrentTime through
 * UpdateData, either each frame or once per event. The setter redraws the fill and countdown, and
 * on the step that takes the time from above zero to zero or below it runs ActionAfterLoadDone.
 * SetupFunction sets the callbacks, MaximumTime and the starting state, so it must run before the
 * button is used.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ButtonSkill : MonoBehaviour
{
    [SerializeField]
    float _currentTime = 0.0f;

    [SerializeField]
    private Image _mainImg;

    [SerializeField]
    private Image _boundImg;

    [SerializeField]
    private Image _colddownImg;

    [SerializeField]
    private Text _numberItem;

    [SerializeField]
    private Text _numberCountDown;

    [SerializeField]
    private ButtonAnimation _buttonActive;

    /// <summary>
    /// Cleared by UseItem and OnDisable; set back to true by the load-done wrapper built in
    /// SetupFunction.
    /// </summary>
    public bool CanThrowBomb;
    public Action ActionAfterLoadDone;
    public Action ActionActive;

    /// <summary>
    /// Always called with null. When it is null, CanUseItem treats the check as passed, but
    /// SetBombShow still draws the button grey.
    /// </summary>
    public Predicate<object> CheckValue;

    /// <summary>
    /// Its result is shown on _numberItem; -1 leaves the text empty.
    /// </summary>
    public Func<int> ValueCanGet;

    public float MaximumTime = 0;

    /// <summary>
    /// Holds CanThrowBomb across a disable; OnEnable restores it only when it was true.
    /// </summary>
    private bool _previousThrowBomb = false;

    public float CurrentTime
    {
        get { return _currentTime; }
        set
        {
            // Fires only on the crossing: from 0.3 with delta 0.5 the value is -0.2 and the
            // callback runs, but the next frame starts below zero and does not fire again. The
            // field is written first, so a callback that sets CurrentTime itself (as the Life card
            // does) is not overwritten afterwards.
            if (_currentTime > 0 && value <= 0 && ActionAfterLoadDone != null)
            {
                _currentTime = value;
                ActionAfterLoadDone();
            }
            else
            {
                _currentTime = value;
            }
            // Fill is the remaining share, e.g. 5 left of 20 gives 0.25.
            _colddownImg.fillAmount = _currentTime / MaximumTime;
            // Empty at zero or below; otherwise at most one decimal, e.g. 3.0 shows "3" and 2.5
            // shows "2.5".
            _numberCountDown.text = _currentTime > 0 ? CurrentTime.ToString("0.#") : string.Empty;
        }
    }

    void Start()
    {
        _buttonActive.onClick.AddListener(UseItem);
    }

    private void OnEnable()
    {
        if(_previousThrowBomb)
        {
            CanThrowBomb = _previousThrowBomb;
        }
    }

    /// <summary>
    /// ActionActive is dropped here, so after re-enabling, a click still restarts the cooldown but
    /// runs no action until SetupFunction runs again.
    /// </summary>
    private void OnDisable()
    {
        _previousThrowBomb = CanThrowBomb;
        ActionActive = null;
        CanThrowBomb = false;
    }

    /// <summary>
    /// The unit is whatever the caller passes: GamePage sends frame seconds or 1 per killed enemy.
    /// </summary>
    public void UpdateData(float delta)
    {
        CurrentTime -= delta;
    }

    public void UpdateContinues()
    {

    }

    public void SetBombShow()
    {
        // Defaults mean grey with a hidden count when a callback is missing.
        var canShow = false;
        var value = -1;
        if (CheckValue != null)
        {
            canShow = CheckValue(null);
        }

        if (ValueCanGet != null)
        {
            value = ValueCanGet();
        }

        if (_numberItem)
        {
            _numberItem.text = value != -1 ? value.ToString() : string.Empty;
        }

        // Black has alpha 1, so the average is an opaque mid-grey (0.5, 0.5, 0.5, 1).
        var currentColor = canShow ? Color.white : (Color.white + Color.black) / 2;

        // The main image colour is the reference, so all three are written only on a change.
        if (currentColor != _mainImg.color)
        {
            _mainImg.color = currentColor;
            _boundImg.color = currentColor;
            if (_numberItem)
            {
                _numberItem.color = currentColor;
            }
        }

    }

    /// <summary>
    /// With fromStart false the button is ready at once. With fromStart true it stays locked until
    /// time counts down to zero; the load-done wrapper then sets CanThrowBomb and calls
    /// actionLoadDone.
    /// </summary>
    public void SetupFunction(Action actionButtonTake, Predicate<object> checkFunction, Func<int> valueAfterUse, Action actionLoadDone = null, float time = 5, bool fromStart = false, bool canClick = true)
    {
        ActionActive = actionButtonTake;
        ActionAfterLoadDone = () =>
        {
            CanThrowBomb = true;
            if (actionLoadDone != null)
            {
                actionLoadDone();
            }
        };
        ValueCanGet = valueAfterUse;
        CheckValue = checkFunction;
        MaximumTime = time;
        SetBombShow();
        _buttonActive.interactable = canClick;
        CanThrowBomb = !fromStart;
        // Assigned last, so if an earlier cooldown is cut to zero here, the new load-done action
        // is the one that runs.
        CurrentTime = fromStart ? MaximumTime : 0;
    }

    public void SetupUI(Sprite newIcon)
    {
        _mainImg.sprite = newIcon;
        // Resizes the image to the sprite's pixel size.
        _mainImg.SetNativeSize();
    }

    public void UseItem()
    {
        if (!CanUseItem())
        {
            return;
        }

        CanThrowBomb = false;
        CurrentTime = MaximumTime;

        if (ActionActive != null)
        {
            ActionActive();
        }
        // Runs after the action, so counts the action changed are shown.
        SetBombShow();
    }

    public bool CanUseItem()
    {
        if (!CanThrowBomb)
        {
            return false;
        }

        if ((CheckValue != null) && (!CheckValue(null)))
        {
            return false;
        }

        return true;
    }


}
