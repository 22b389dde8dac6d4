/*
 * Drives a vertically scrolling list of boss entries, a matching column of level buttons and a
 * focus marker. BeforeSpawnElement must run first. It caches sizes and components, wires each
 * button to Jump, and tints each boss entry from the unlocked count. After that, Update turns a
 * press and release inside the scroll area into a one-step jump up or down, or a snap back. Each
 * Jump runs a single JumpElement coroutine that eases the content and marker into place.
 * _isDefault, set on enable and disable, makes the next jump place the marker at once instead of
 * sliding it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using Sydelio;
using Sydelio.Common;
using Spine.Unity;
using Firebase.Analytics;

public class ScrollLevelBossBattleController : MonoBehaviour
{

    #region Variables

    //Mode BossBattle
    private Dictionary<int, int> BossesKey = new Dictionary<int, int>();

    private RectTransform _leftIconLevel;
    public RectTransform LeftIconLevel { set => _leftIconLevel = value; }

    private Transform _focusTrans;
    public Transform FocusTrans { set => _focusTrans = value; }

    [SerializeField]
    private Color _grayColor;
    [SerializeField]
    private RectTransform[] _levelRects;
    private RectTransform _myRectTransform;
    private Rect _scrollRect;
    private float _heightContent;
    private int _eleContentCount;
    private const float PI = 3.14159265358979323846f;
    [SerializeField]
    private List<Button> _levelIconButtons = new List<Button>();
    private Image _iFocus;
    private Color _cFocus;
    private readonly float _constAnchorY = Screen.height * 0.3f;
    private const float _constAnchorX = 20;
    private Vector2 _originScrollPos;
    /// <summary>
    /// Index of the most recently started jump; OnEnable jumps back to it, so the list reopens
    /// where it was left.
    /// </summary>
    private int _lastIndexJump = 0;
    /// <summary>
    /// True from enable or disable until a jump completes; while set, JumpElement places the marker
    /// at its target at once and leaves its alpha alone during the move.
    /// </summary>
    private bool _isDefault = false;
    /// <summary>
    /// Set by a press inside _scrollRect and cleared by a press outside it or by a button click; a
    /// release triggers a swipe jump only while it is set.
    /// </summary>
    private bool _isAllowTouch = false;
    private float _timeScroll = .3f;
    private Vector2 _touchPosition;
    private int _currentIndexElement = 0;
    private float _deltaSLide = 0;

    #endregion


    #region Temp Ver-1.0

    /// <summary>
    /// Collects Buttons from _leftIconLevel's children in reverse child order, so list entry 0 is
    /// the last child. It keeps as many as this object has children and points each click at Jump
    /// with its list index.
    /// </summary>
    private void SetEventToLevelButton()
    {
        _levelIconButtons.Clear();
        for (int i = _leftIconLevel.childCount - 1; i >= 0; i--)
        {
            Button btn = _leftIconLevel.GetChild(i).GetComponent<Button>();
            if (btn != null)
            {
                _levelIconButtons.Add(btn);
            }
        }

        _levelIconButtons = _levelIconButtons.GetRange(0, transform.childCount);
        for (int i = 0; i < _levelIconButtons.Count; i++)
        {
            // Copies the loop counter so each listener jumps to its own index; a lambda capturing
            // i directly would see the loop's final value.
            var index = i;
            _levelIconButtons[index].onClick.RemoveAllListeners();
            _levelIconButtons[index].onClick.AddListener(() =>
            {
                // Clears the flag Update checks on release, and Jump stops any running jump
                // coroutine, so the list settles on the button's index.
                _isAllowTouch = false;
              
                Jump(index, .5f, null, 0);
            }) ;
        }
    }

    private void Awake()
    {
    }

    private void OnEnable()
    {
        _isDefault = true;
        ShowIFocus(false);
        SetEventToLevelButton();
        Jump(_lastIndexJump, 0.3f,null, 5f);
    }

    private void OnDisable()
    {
        _isDefault = true;
        ShowIFocus(false);
    }

    #endregion

    /// <summary>
    /// Stores the dictionary reference; InitVariable compares its Count with the number of child
    /// entries.
    /// </summary>
    public void SetBossesKey(Dictionary<int, int> bossesKey)
    {
        BossesKey = bossesKey;
    }


    #region Logic

    /// <summary>
    /// InitVariable must run before any jump, because JumpElement and Update depend on the sizes
    /// and components it caches.
    /// </summary>
    public void BeforeSpawnElement(BossBattleLoader.BossBattleMode mode,int realLevelCount)
    {
        InitVariable();
        SetEventToLevelButton();
        LoadUnlockedlevel(mode,realLevelCount);
    }

    private void InitVariable()
    {
            // Swipe threshold: on a 1920-pixel-high screen, a press must travel more than 192
            // pixels vertically to change element.
            _deltaSLide = Screen.height / 10f;
            _levelRects = GetComponentsInChildren<RectTransform>();
            _myRectTransform = GetComponent<RectTransform>();
            _iFocus = _focusTrans.GetComponent<Image>();
            _cFocus = _focusTrans.GetComponent<Image>().color;
            // Captured before the offset applied below, so Update measures scroll distance from
            // this original position.
            _originScrollPos = _myRectTransform.anchoredPosition;
            var pos = (Vector3)_myRectTransform.anchoredPosition;


            var tranformParent = transform.parent.GetComponent<RectTransform>();
            var xMinParent = new Vector2(tranformParent.anchorMin.x, 0);
            var xMaxParent = new Vector2(tranformParent.anchorMax.x * Screen.width,
                tranformParent.anchorMax.y * Screen.height);
            // Area that accepts presses: 80% of screen width by 85% of height, starting at y 0 and
            // recentered horizontally. On a 1080 by 1920 screen it spans x 108 to 972 and y 0 to
            // 1632.
            _scrollRect = new Rect(xMinParent,
                new Vector2(Screen.width * 0.8f, Screen.height * .85f));
            _scrollRect.center = new Vector2(Screen.width / 2f, _scrollRect.center.y);

            _eleContentCount = transform.childCount;
            // With no children the method stops here, leaving _heightContent and the content
            // position unchanged.
            if(_eleContentCount<=0) return;
            // Row step, taken from the first child only: its height plus the layout spacing, for
            // example 180 + 20 = 200.
            _heightContent = transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y +GetComponent<VerticalLayoutGroup>().spacing;
            _myRectTransform.anchoredPosition = new Vector3(_constAnchorX, _myRectTransform.anchoredPosition.y + 300, 0);
            // A mismatch only logs an error; setup has already completed by this point.
            if (BossesKey.Count != transform.childCount)
            {
                Debug.LogErrorFormat("Boss Count {0} Of Other Boss Key Count {1} Mode {2}",transform.childCount,BossesKey.Count, BossBattleLoader.CurrentMode);
                return;
            }
    }

    /// <summary>
    /// Tints boss entries from the unlocked count, counting from the last child. With 10 children
    /// and 3 unlocked, children 7 to 9 get _grayColor added, child 6 is set to white and children 0
    /// to 5 are set to black.
    /// </summary>
    public void LoadUnlockedlevel(BossBattleLoader.BossBattleMode mode, int realLevelCount)
    {
        int levelUnlocked = BossBattleLoader.GetLevelUnlockedUI(mode, realLevelCount);
        // A count larger than the number of children leaves every entry's colors unchanged.
        if (levelUnlocked > transform.childCount)
        {
            return;
        }

        for (int i = transform.childCount - levelUnlocked; i < transform.childCount; i++)
        {
            var bossRender = transform.GetChild(i).Find("BossRender");
            Transform currentBossAviterTransform =
                bossRender.Find("SkeletonAnimation");
            var skeletonGraphic= currentBossAviterTransform.GetChild(0).GetComponentsInChildren<SkeletonGraphic>();
            for (int j = 0; j < skeletonGraphic.Length; j++)
            {
                // Color addition is componentwise, so _grayColor is added on top of the existing
                // color rather than replacing it.
                skeletonGraphic[j].color += _grayColor;
            }

            var spriteRenderer =  currentBossAviterTransform.GetComponentsInChildren<SpriteRenderer>();
            for (int j = 0; j < spriteRenderer.Length; j++)
            {
                spriteRenderer[j].color += _grayColor;
            }
        }
        
        // Skipped when every child counts as unlocked, because no entry comes before the tinted
        // range.
        if(transform.childCount - levelUnlocked >= 1)
        {
            Transform lastUnlockBossRoot = transform.GetChild(transform.childCount - levelUnlocked - 1).GetChild(0);
            var skeletonGraphic= lastUnlockBossRoot.Find("SkeletonAnimation").GetChild(0).GetComponentsInChildren<SkeletonGraphic>();
            for (int j = 0; j < skeletonGraphic.Length; j++)
            {
                skeletonGraphic[j].color = Color.white;
            }

            var spriteRenderer =  lastUnlockBossRoot.Find("SkeletonAnimation").GetComponentsInChildren<SpriteRenderer>();
            for (int j = 0; j < spriteRenderer.Length; j++)
            {
                spriteRenderer[j].color = Color.white;
            }
            
            for (int i = 0; i < transform.childCount - levelUnlocked - 1; i++)
            {
                var bossRender = transform.GetChild(i).Find("BossRender");
                Transform currentBossAviterTransform =
                    bossRender.Find("SkeletonAnimation");
                var lockedGraphics= currentBossAviterTransform.GetChild(0).GetComponentsInChildren<SkeletonGraphic>();
                for (int j = 0; j < lockedGraphics.Length; j++)
                {
                    lockedGraphics[j].color = Color.black;
                }

                var lockedRenderers =  currentBossAviterTransform.GetComponentsInChildren<SpriteRenderer>();
                for (int j = 0; j < lockedRenderers.Length; j++)
                {
                    lockedRenderers[j].color = Color.black;
                }
            }
        }
    }

    private void UnlockLevel(int indexLevel)
    {

    }

    /// <summary>
    /// A press inside _scrollRect records the element index from the content offset. The release
    /// then steps one element back for an upward swipe or one forward for a downward swipe, clamped
    /// to the valid range, or snaps back to the same element.
    /// </summary>
    private void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            _touchPosition = Input.mousePosition;
            if (!_scrollRect.Contains(_touchPosition))
            {
                _isAllowTouch = false;
            }

            else
            {
                var localPosition = _myRectTransform.anchoredPosition;
                float deltaY = localPosition.y - _originScrollPos.y;
                // Truncates toward zero: with _heightContent 200 and an offset of -450,
                // -(int)(-2.25) gives element 2.
                _currentIndexElement = -(int)(deltaY / _heightContent);
                _isAllowTouch = true;
            }
        }

        else if (Input.GetMouseButtonUp(0))
        {
            Vector2 touchPosition = Input.mousePosition;
            if (_isAllowTouch)
            {
                // Screen y grows upward, so a release 300 pixels above the press with a 192
                // threshold counts as an upward swipe and moves to the previous index.
                if (touchPosition.y - _touchPosition.y > _deltaSLide)
                {
                    if (_currentIndexElement - 1 >= 0)
                        Jump(_currentIndexElement - 1, .3f);
                    else
                        Jump(0, .3f);
                }
                else if (touchPosition.y - _touchPosition.y < -_deltaSLide)
                {
                    if (_currentIndexElement + 1 < (_eleContentCount))
                        Jump(_currentIndexElement + 1, .3f);
                    else
                        Jump(_eleContentCount - 1, .3f);
                }
                else
                {
                    // Movement within the threshold snaps the content back onto the current
                    // element.
                    Jump(_currentIndexElement, .3f);
                }
            }
        }
    }

    /// <param name="index">
    ///     Index of stage, that you need to jump to
    /// </param>
    /// <param name="time">
    ///     The time between jump start and jump done // not include init
    /// </param>
    /// <param name="onBeforeJump">
    ///     This function is called after the jump to the new position has finished
    /// </param>
    /// <param name="xTarget">
    ///      Param pos X if we are like to jump to new position in X-axis 
    /// </param>
    public void Jump(int index, float time, Action onBeforeJump = null, float xTarget = 0)
    {
        // Unity cannot start coroutines on an inactive object, so while inactive the call does
        // nothing and _lastIndexJump keeps its old value.
        if (gameObject.activeInHierarchy)
        {
            _lastIndexJump = index;
            // Stopping every coroutine first leaves at most one jump animation running, so a new
            // jump interrupts the previous one mid-move.
            StopAllCoroutines();
            StartCoroutine(JumpElement(index, time, onBeforeJump, xTarget));
        }
            
    }

    IEnumerator JumpElement(int indexEle, float time, Action onBeforeJump = null, float xTarget = 0)
    {
        var iFocusPosition = _focusTrans.position;
        var levelButtonPos = _levelIconButtons[indexEle].transform.position;
        var targetiFocusPosition = new Vector3(levelButtonPos.x, levelButtonPos.y, iFocusPosition.z);
        if (_isDefault)
        {
            _focusTrans.position = targetiFocusPosition;
            ShowIFocus(true);
        }
        var contentPosition = (Vector3)_myRectTransform.anchoredPosition;
        // Target y for a row is -h * index - h / 2 + 350; with h 200 and index 2 that is -400 -
        // 100 + 350 = -150.
        var targetPosition = new Vector3(xTarget, (-_heightContent) * indexEle - _heightContent / 2 + 350, contentPosition.z);

        //Change LevelButton
        for (int i = 0; i < _levelIconButtons.Count; i++)
        {
            var button = _levelIconButtons[i].gameObject;
            if (!button.Equals(_levelIconButtons[indexEle].gameObject))
            {
                button.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
                if (button.GetComponentInChildren<Text>() != null)
                {
                    button.GetComponentInChildren<Text>().color = new Color(1, 1, 1, 0.3f);
                }
            }
            else
            {
                button.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                if (button.GetComponentInChildren<Text>() != null)
                {
                    button.GetComponentInChildren<Text>().color = new Color(1, 1, 1, 1);
                }
            }
        }

        //Jump stage transform

        float progress = 0;
        float angle = 0;
        // Angle advances at 90 / time degrees per second, so the loop lasts about time seconds.
        // Because progress is sin(angle), the move starts fast and slows near the end.
        while (angle <= 90)
        {
            // Deactivation mid-move ends the coroutine, leaving the content and marker part way
            // and skipping the callback.
            if (!gameObject.activeInHierarchy)
            {
                yield break;
            }

            // Progress is computed before angle advances, so the last frame's progress can be
            // below 1; the assignments after the loop correct that.
            progress = Mathf.Sin(angle * PI / 180);
            angle +=  Time.deltaTime / time* 90;
            _myRectTransform.anchoredPosition = Vector3.Lerp(contentPosition,targetPosition,progress);
            if (!_isDefault)
            {
                _focusTrans.position = Vector3.Lerp(iFocusPosition,targetiFocusPosition,progress);
            }
            var iFocus =_focusTrans.GetComponent<Image>();
            var iFocusColor = _focusTrans.GetComponent<Image>().color;
            if (!_isDefault)
            {
                // Marker alpha dips and recovers: 1 - 2p below 0.5, then 2(p - 0.5). Both p 0.25
                // and p 0.75 give 0.5, and p 0.5 gives 0.
                if (progress < 0.5f)
                {
                    float alpha = Mathf.Abs(progress*2-1);
                    iFocus.color = new Color(iFocusColor.r, iFocusColor.g, iFocusColor.b, alpha);
                }
                else
                {
                    iFocus.color = new Color(iFocusColor.r, iFocusColor.g, iFocusColor.b,(progress-0.5f)*2);
                }
            }

            yield return null;
        }

        _myRectTransform.anchoredPosition = targetPosition;
        if (!_isDefault)
        {
            _focusTrans.position = targetiFocusPosition;
        }
        if (_isDefault)
        {
            _isDefault = false;
        }

        // Reached only when the animation finishes; a newer Jump or a deactivation ends the
        // coroutine before this line.
        onBeforeJump?.Invoke();
    }

    /// <summary>
    /// Sets the marker's alpha to 1 or 0, keeping the rgb captured in InitVariable, and fetches the
    /// Image lazily if it is not cached.
    /// </summary>
    private void ShowIFocus(bool state)
    {
        _iFocus = _iFocus ?? _focusTrans.GetComponent<Image>();
        if (state)
        {
            _iFocus.color = new Color(_cFocus.r, _cFocus.g, _cFocus.b, 1);
        }
        else
        {
            _iFocus.color = new Color(_cFocus.r, _cFocus.g, _cFocus.b, 0);
        }
    }

    #endregion
}
