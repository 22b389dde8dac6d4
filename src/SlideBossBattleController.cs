/*
 * Shows three boss level lists, for easy, medium and hard, side by side and slides between them
 * with previous and next buttons. Awake builds the list set, spawns the left level icons and wires
 * each list's ScrollLevelBossBattleController; Start opens the mode stored in BossBattleLoader.
 * SlideLevelOfDifficult retargets the ScrollRect and updates the title, gift, buttons, icon count
 * and the loader's mode, then tweens every list into place. _allowSlide blocks a new slide until
 * the callback handed to a list's Jump clears it.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SlideBossBattleController : MonoBehaviour {

    [SerializeField]
    private BossBattlePage _bossBattlePage;
    [SerializeField]
    private RectTransform _leftIconLevel;
    [SerializeField]
    private Transform _giftWinModeTrans;
    [SerializeField]
    private Transform _focusTrans;
    /// <summary>
    /// Gift sprites are read from DataConfig in InitVariable and chosen by gift kind in
    /// AssignGiftInfoInView.
    /// </summary>
    private Sprite _iBadGift;
    private Sprite _iNormalGift;
    private Sprite _iGoodGift;

    //top title
    [Header("Top Title")]
    [SerializeField]
    private Image _iLevelOfDifficult;
    [SerializeField]
    private Text _tLevelOfDifficult;
    [SerializeField]
    private Sprite _easyTopIcon;
    [SerializeField]
    private Sprite _mediumTopIcon;
    [SerializeField]
    private Sprite _hardTopIcon;

    [Header("Prefabs Left Icon")]
    [Space(20)]
    [SerializeField]
    private GameObject _iconLOD;
    [SerializeField]
    private GameObject _IconVertical;

    [Space(20)]
    [Header("Content List")]
    [SerializeField]
    private RectTransform _contentEasy;
    [SerializeField]
    private RectTransform _contentMedium;
    [SerializeField]
    private RectTransform _contentHard;
    /// <summary>
    /// Lists in slide order, easy, medium, hard; _indexLOD indexes into it and is kept within 0 to
    /// 2.
    /// </summary>
    private List<RectTransform> _contentsLOD;
    private int _indexLOD;

    [Space(20)]
    [Header("Slide Buttons")]
    [SerializeField]
    private ButtonAnimation _preButton;
    [SerializeField]
    private ButtonAnimation _nextButton;
    [SerializeField]
    private Sprite _easyIcon;
    [SerializeField]
    private Sprite _mediumIcon;
    [SerializeField]
    private Sprite _hardIcon;

    //other component
    private const float PI = 3.1415927f;
    private ScrollRect _myScrollRect;
    private Image _iFocus;
    private Color _cFocus;
    private float _widthScreen;
    private int _preIndexVisible;
    /// <summary>
    /// Horizontal offset added to every list position, so the visible list rests at x 20 rather
    /// than 0.
    /// </summary>
    private float _constAnchorX = 20f;
    private List<Button> _iconButtonLevels = new List<Button>();
    private List<GameObject> _iconVerticalLevels = new List<GameObject>();
    /// <summary>
    /// Set to false when a slide button is pressed; BeforeJumpEleInScroll, passed to each list's
    /// Jump, sets it back to true.
    /// </summary>
    private bool _allowSlide = true; //allow slide on left icon scroll

    private void SetEventToSlideButton() {
        _preButton.onClick.AddListener(() => {
            if (_allowSlide) {
                _allowSlide = false;
                ShowIFocus(false); //turn off mark knew boss unlocked 
                // Stepping below easy clamps the index back to 0 and starts no slide.
                _indexLOD--;
                if (_indexLOD < 0)
                    _indexLOD = 0;
                else {
                    SlideLevelOfDifficult(_indexLOD, 0.2f);
                }
            }
        });

        _nextButton.onClick.AddListener(() => {
            if (_allowSlide) {
                _allowSlide = false;
                ShowIFocus(false); //turn off mark knew boss unlocked
                _indexLOD++;
                if (_indexLOD > 2)
                    _indexLOD = 2;
                else {
                    SlideLevelOfDifficult(_indexLOD, 0.2f);
                }

            }
        });
    }

    private void InitVariable() {
        // Fixed distance between neighbouring lists, independent of the real screen width.
        _widthScreen = 1080f;
        _myScrollRect = GetComponent<ScrollRect>();
        _contentsLOD = new List<RectTransform>();
        _contentsLOD.Add(_contentEasy);
        _contentsLOD.Add(_contentMedium);
        _contentsLOD.Add(_contentHard);
        _iFocus = _focusTrans.GetComponent<Image>();
        _cFocus = _focusTrans.GetComponent<Image>().color;
        _iBadGift = DataConfig.Instance.BadBoxSprite;
        _iNormalGift = DataConfig.Instance.NormalBoxSprite;
        _iGoodGift = DataConfig.Instance.GoodBoxSprite;
        // The icons must exist before any slide, since SlideLevelOfDifficult shows and hides them
        // by index.
        SpawnIconLevel();
        SetEventToSlideButton();
    }

    public void SpawnIconLevel() {
        int countEasy = _bossBattlePage.BossBattleData.BossesInfoEasyMode.BossesInfoEasyMode.Count;
        int countMedium = _bossBattlePage.BossBattleData.BossesInfoMediumMode.BossesInfoMediumMode.Count;
        int countHard = _bossBattlePage.BossBattleData.BossesInfoHardMode.BossesInfoHardMode.Count;
        // One icon per level of the longest mode, so the left column covers all three lists.
        int max = countEasy > countMedium ? countEasy : countMedium;
        max = max > countHard ? max : countHard;
        SpawnIconLevels(max);
    }

    private void Awake() {
        InitVariable();
        // InitVariable has to run first to fill _contentsLOD; lists without a
        // ScrollLevelBossBattleController are skipped.
        for (int i = 0; i < _contentsLOD.Count; i++) {
            var scrollLevelBossBattle = _contentsLOD[i].GetComponent<ScrollLevelBossBattleController>();
            if (scrollLevelBossBattle != null) {
                scrollLevelBossBattle.LeftIconLevel = _leftIconLevel;
                scrollLevelBossBattle.FocusTrans = this._focusTrans;
            }
        }
    }

    /// <summary>
    /// A shorter 0.15 second slide restores the last chosen mode; the buttons use 0.2 seconds.
    /// </summary>
    private void Start() {
        switch (BossBattleLoader.CurrentMode) {
            case BossBattleLoader.BossBattleMode.Easy:
                _indexLOD = 0;
                SlideLevelOfDifficult(0, 0.15f);
                break;
            case BossBattleLoader.BossBattleMode.Medium:
                _indexLOD = 1;
                SlideLevelOfDifficult(1, 0.15f);
                break;
            case BossBattleLoader.BossBattleMode.Hard:
                _indexLOD = 2;
                SlideLevelOfDifficult(2, 0.15f);
                break;
        }
    }

    /// <summary>
    /// Refreshes the unlocked levels of the current mode's list, passing that mode's boss key
    /// count.
    /// </summary>
    private void ReloadUI() {
        switch (BossBattleLoader.CurrentMode) {
            case BossBattleLoader.BossBattleMode.Easy:
                _contentEasy.GetComponent<ScrollLevelBossBattleController>().
                                            LoadUnlockedlevel(BossBattleLoader.BossBattleMode.Easy, BossBattleLoader.BossesEasyKey.Count);
                break;
            case BossBattleLoader.BossBattleMode.Medium:
                _contentMedium.GetComponent<ScrollLevelBossBattleController>().
                            LoadUnlockedlevel(BossBattleLoader.BossBattleMode.Medium, BossBattleLoader.BossesMediumKey.Count);
                break;
            case BossBattleLoader.BossBattleMode.Hard:
                _contentHard.GetComponent<ScrollLevelBossBattleController>().
                                            LoadUnlockedlevel(BossBattleLoader.BossBattleMode.Hard, BossBattleLoader.BossesHardKey.Count);
                break;
        }
    }

    private void SpawnIconLevels(int iconLevels) {
        // Counts down, so the first spawned icon reads the highest level and the last reads 1.
        // Each icon is followed by a connector, and the connector after level 1 is hidden.
        for (int i = iconLevels - 1; i >= 0; i--) {
            GameObject iconLevel = Instantiate<GameObject>(_iconLOD, _leftIconLevel);
            _iconButtonLevels.Add(iconLevel.GetComponent<Button>());
            iconLevel.name = (i + 1).ToString();
            iconLevel.GetComponentInChildren<Text>().text = (i + 1).ToString();
            GameObject verticalLevel = Instantiate<GameObject>(_IconVertical, _leftIconLevel);
            _iconVerticalLevels.Add(verticalLevel);
            if (i == 0)
                verticalLevel.SetActive(false);
        }
    }

    private void AssignGiftInfoInView(int kindOfGift, int numOfGift) {
        // GetComponentInChildren also checks the object itself, so an Image or Text on
        // _giftWinModeTrans is used before any child.
        Image iconKindOfGift = _giftWinModeTrans.GetComponentInChildren<Image>();
        Text numGift = _giftWinModeTrans.GetComponentInChildren<Text>();
        numGift.text = "x" + numOfGift;
        // Kinds 1, 2 and 3 map to bad, normal and good boxes; any other kind leaves the previous
        // sprite.
        if (kindOfGift == 1)
            iconKindOfGift.sprite = _iBadGift;
        else if (kindOfGift == 2)
            iconKindOfGift.sprite = _iNormalGift;
        else if (kindOfGift == 3)
            iconKindOfGift.sprite = _iGoodGift;
    }

    //indexVisible begin 0
    public void SlideLevelOfDifficult(int indexVisible, float time) {
        // indexVisible starts at 0 for easy; the ScrollRect is pointed at that list before the
        // icons are sized to its child count.
        _myScrollRect.content = _contentsLOD[indexVisible];
        SetButtonCountLevel(_contentsLOD[indexVisible].childCount);

        BossBattleData battleInfor = BossBattleLoader.BossBattleData;
        switch (indexVisible) {
            case 0:
                _tLevelOfDifficult.text = "EASY";
                _iLevelOfDifficult.sprite = _easyTopIcon;
                AssignGiftInfoInView(battleInfor.BossesInfoEasyMode.KindOfGift, battleInfor.BossesInfoEasyMode.NumOfGift);
                BossBattleLoader.SetMode(BossBattleLoader.BossBattleMode.Easy);

                _preButton.gameObject.SetActive(false);
                _nextButton.GetComponentInChildren<Text>().text = "MEDIUM";
                _nextButton.GetComponent<Image>().sprite = _mediumIcon;
                break;
            case 1:
                _tLevelOfDifficult.text = "MEDIUM";
                _iLevelOfDifficult.sprite = _mediumTopIcon;
                AssignGiftInfoInView(battleInfor.BossesInfoMediumMode.KindOfGift, battleInfor.BossesInfoMediumMode.NumOfGift);
                BossBattleLoader.SetMode(BossBattleLoader.BossBattleMode.Medium);

                _preButton.gameObject.SetActive(true);
                _preButton.GetComponentInChildren<Text>().text = "EASY";
                _preButton.GetComponent<Image>().sprite = _easyIcon;
                _nextButton.gameObject.SetActive(true);
                _nextButton.GetComponentInChildren<Text>().text = "HARD";
                _nextButton.GetComponent<Image>().sprite = _hardIcon;

                break;
            case 2:
                _tLevelOfDifficult.text = "HARD";
                _iLevelOfDifficult.sprite = _hardTopIcon;
                AssignGiftInfoInView(battleInfor.BossesInfoHardMode.KindOfGift, battleInfor.BossesInfoHardMode.NumOfGift);
                BossBattleLoader.SetMode(BossBattleLoader.BossBattleMode.Hard);

                _preButton.GetComponentInChildren<Text>().text = "MEDIUM";
                _preButton.GetComponent<Image>().sprite = _mediumIcon;
                _nextButton.gameObject.SetActive(false);
                break;
        } //end switch

        // Native size is reapplied because the sprites just swapped may differ in size.
        _iLevelOfDifficult.SetNativeSize();
        _preButton.GetComponent<Image>().SetNativeSize();
        _nextButton.GetComponent<Image>().SetNativeSize();

        // Killing running tweens first fires their OnKill, so an interrupted slide still calls
        // Jump on its list.
        for (int i = 0; i < _contentsLOD.Count; i++) {
            _contentsLOD[i].DOKill();
        }
        for (int k = 0; k < _contentsLOD.Count; k++) {
            int index = k;
            // The target x is -(indexVisible - index) * 1080 + 20: with medium visible, easy goes
            // to -1060, medium to 20 and hard to 1100. At the start, ShowIFocus(true, true) moves
            // the focus marker to the level 1 icon but leaves it transparent.
            _contentsLOD[index].DOAnchorPosX(-(indexVisible - index) * _widthScreen + _constAnchorX, time)
                .OnStart(() => ShowIFocus(true, true))
                .OnComplete(() => {
                    // On completion only the visible list keeps its
                    // ScrollLevelBossBattleController enabled; each of the three tweens runs this
                    // loop.
                    for (int i = 0; i < _contentsLOD.Count; i++) {
                        ScrollLevelBossBattleController scrollLevelBB = _contentsLOD[i].GetComponent<ScrollLevelBossBattleController>();
                        scrollLevelBB.enabled = (i == indexVisible);
                    }
                    ScrollLevelBossBattleController scrollLevel = _contentsLOD[index].GetComponent<ScrollLevelBossBattleController>();
                    // Jump receives the same target x and BeforeJumpEleInScroll, which sets
                    // _allowSlide back to true.
                    scrollLevel.Jump(0, 0.000001f, BeforeJumpEleInScroll, -(indexVisible - index) * _widthScreen + _constAnchorX);
                })
            .OnKill(() => {
                    ScrollLevelBossBattleController scrollLevel = _contentsLOD[index].GetComponent<ScrollLevelBossBattleController>();
                    scrollLevel.Jump(0, 0.000001f, BeforeJumpEleInScroll, -(indexVisible - index) * _widthScreen + _constAnchorX);
                });
        }
        _preIndexVisible = indexVisible;
    }

    private void BeforeJumpEleInScroll() {
        _allowSlide = true;
    }

    //base on child count in content
    private void SetButtonCountLevel(int contentChildCount) {
        // Icons are stored from the highest level down, so showing the last contentChildCount
        // entries shows levels contentChildCount down to 1. With five icons and three children,
        // entries 2 to 4 show and entries 0 and 1 hide along with their connectors. The last
        // entry's connector stays hidden.
        for (int i = _iconButtonLevels.Count - contentChildCount; i < _iconButtonLevels.Count; i++) {
            _iconButtonLevels[i].gameObject.SetActive(true);
            _iconVerticalLevels[i].gameObject.SetActive(true);
            if (i == (_iconButtonLevels.Count - 1))
                _iconVerticalLevels[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < (_iconButtonLevels.Count - contentChildCount); i++) {
            _iconButtonLevels[i].gameObject.SetActive(false);
            _iconVerticalLevels[i].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// With state true the marker shows at full alpha over the last icon, which is level 1; with
    /// false it is hidden; def forces it transparent in either case.
    /// </summary>
    private void ShowIFocus(bool state, bool def = false) {
        if (state) {
            _iFocus.color = new Color(_cFocus.r, _cFocus.g, _cFocus.b, 1);
            _focusTrans.position = _iconButtonLevels[_iconButtonLevels.Count - 1].transform.position;
        }
        else 
            _iFocus.color = new Color(_cFocus.r, _cFocus.g, _cFocus.b, 0);

        if (def)
            _iFocus.color = new Color(_cFocus.r, _cFocus.g, _cFocus.b, 0);

    }

}
