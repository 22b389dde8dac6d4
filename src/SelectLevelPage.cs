/*
 * Level-select page. On enable it moves the map so the player's current level is in view, marks
 * that level as selected, wires the mode buttons and shows Boss Battle only past a level
 * threshold. Tapping a level stores it in the game-play state, and the game starts only when the
 * select mark runs its callback. Mode buttons hide this page and show another one. A free-gold
 * video button follows a shared countdown and ad-availability events, and CreateDots lays dots
 * along a DOTween path, assigns them to levels and removes dots that overlap level icons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sydelio.Common;
using DG.Tweening.Plugins.Options;
using Sydelio;

public class SelectLevelPage : PageBase
{
    /// <summary>
    /// Assigned in Awake, so it holds the most recently awakened page.
    /// </summary>
    public static SelectLevelPage Instance;
    [Header("Make map")]
    [SerializeField] private RectTransform _group;
    [SerializeField] private GameObject _levelItemPrefab;
    [SerializeField] private GameObject _dotPrefab;
    [SerializeField] private DOTweenPath _levelPath;
    public List<LevelItemUI> Levels;
    [SerializeField] private Transform _scroll;
    [Header("SELECT")]
    [SerializeField] private RectTransform _selectRect;
    [SerializeField] private LevelSelectMark _levelSelectMark;
    [SerializeField] private Sprite _normalLevelSprite;
    [SerializeField] private Sprite _bossLevelSprite;
    [Header("FREE VIDEO")]
    [SerializeField] private GameObject ButtonVideo;
    [SerializeField] private Text _numberFree;
    private LocalCountDownForCurrency _counter;
    private int _currentGoldAdd;
    [Header("Halloween")]
    [SerializeField] private ButtonAnimation _btaHalloween;
    [Header("BossBattle")]
    [SerializeField] private ButtonAnimation _btaBossBattle;
    [Header("Endless")]
    [SerializeField] private ButtonAnimation _btaEndless;
    [SerializeField] private ButtonAnimation _btaDailyChallenge;
    /// <summary>
    /// Boss Battle shows only when the current level is above this, so 12 or more, and the one-time
    /// announcement fires at exactly 12.
    /// </summary>
    private int _levelUnlockBB = 11;
    public override void Awake()
    {
        Instance = this;
        base.Awake();
        _scroll.eulerAngles = new Vector3(38, 0, 0);
        // Clearing first removes any listener added earlier, by base.Awake or in the inspector, so
        // back only runs this page's lock-checked HideToBackToPrePage.
        _btnBack.onClick.RemoveAllListeners();
        _btnBack.onClick.AddListener(HideToBackToPrePage);
        // Done once in Awake, and OnDestroy removes the ad event registration made here.
        SetupButtonVideo();
    }

    private void OnEnable()
    {
        var currentLevel = GameData.Instance.PlayerInfo.CurrentLevel;

        // The index is clamped to the last item, so current level 25 with 20 items uses
        // Levels[19]. Moving the group to minus that y plus 200 brings the item into view; an item
        // at y 1500 puts the group at -1300.
        var offsetPosition = Levels[currentLevel < Levels.Count ? currentLevel : Levels.Count - 1].transform.localPosition.y;
        _group.transform.localPosition = new Vector2(0, -offsetPosition + 200);

        // A null callback only moves the mark and does not start a game.
        SetSelect(Levels[currentLevel >= Levels.Count ? Levels.Count - 1 : currentLevel], null);

        // Listeners are added on every enable and removed in OnDisable, so each handler is there
        // once.
        _btaHalloween.onClick.AddListener(ButtonHalloweenClicked);
        _btaBossBattle.onClick.AddListener(ButtonBossBattleClicked);
        _btaEndless.onClick.AddListener(ButtonEndlessClicked);
        _btaDailyChallenge.onClick.AddListener(ButtonDailyChallengeClicked);
        // The returned flag is not used here; the call only toggles the button.
        OpenBossBattleMode(currentLevel);
    }

    private void OnDisable()
    {
        _btaHalloween.onClick.RemoveListener(ButtonHalloweenClicked);
        _btaBossBattle.onClick.RemoveListener(ButtonBossBattleClicked);
        _btaEndless.onClick.RemoveListener(ButtonEndlessClicked);
        _btaDailyChallenge.onClick.RemoveListener(ButtonDailyChallengeClicked);
    }

    private bool OpenBossBattleMode(int currentPlayerLevel)
    {
        var isUnlockBB = currentPlayerLevel > _levelUnlockBB;
        _btaBossBattle.gameObject.SetActive(isUnlockBB);
        return isUnlockBB;
    }

    private void OnDestroy()
    {
        Ads.UnRegisterOnRewardVideoChanged(OnRewardVideoChanged);
    }

    private void SetupButtonVideo()
    {
        _counter = MonoService<CountDownController>.Instance.CountDownFreeGold;
        // The button is shown only when the first argument is true and the second is above zero.
        // The second callback stores the gold amount for the reward and displays it with a plus
        // sign.
        _counter.SetAction((b, i) =>
        {
            ButtonVideo.SetActive(b && i > 0);
        }, (i) =>
        {
            _currentGoldAdd = i;
            _numberFree.text = "+" + _currentGoldAdd;
        }, null);

        Ads.RegisterOnRewardVideoChanged(OnRewardVideoChanged);
    }

    public override void FinishAnim()
    {
        base.FinishAnim();
        // Unlock announcements run after the page's show animation finishes.
        CheckNewUnlock();
        // The flag stays 0 until ShowUpOpenBossBattle saves 1 at level 12, so the check repeats on
        // every show until then and the announcement appears only once.
        if (PlayerPrefs.GetInt("ShowUpOpenBossBattle", 0) == 0)
        {
            ShowUpOpenBossBattle();
        }

    }

    private void ShowUpOpenBossBattle()
    {
        var currentPlayerLevel = GameData.Instance.PlayerInfo.CurrentLevel;
        if (currentPlayerLevel == _levelUnlockBB + 1)
        {
            PlayerPrefs.SetInt("ShowUpOpenBossBattle", 1);
            UIManager.Instance.Announce.StartAnnounce("Congratulations!", "Boss Battle Mode Unlocked", null, 0, true);
        }

    }
    
    /// <summary>
    /// Show new data unlocked
    /// </summary>
    private void CheckNewUnlock()
    {
        var shipUnlockd = GameData.Instance.CheckShipUnlock();
        foreach (var item in shipUnlockd)
        {
            // One announcement is queued per unlocked ship: Item1 is the title and Item2 is passed
            // as the third argument.
            UIManager.Instance.Announce.StartAnnounce(item.Item1, "You have had unlock new ship", item.Item2);
        }
        var droneUnlocked = GameData.Instance.CheckDroneUnlock();
        foreach (var item in droneUnlocked)
        {
            UIManager.Instance.Announce.StartAnnounce(item.Item1, "You have had unlock new drone", item.Item2);
        }
    }

    private void OnRewardVideoChanged(AdsEvent.OnRewardVideoChanged changed)
    {
        // Ad availability alone is not enough; the countdown must also allow watching.
        ButtonVideo.SetActive(changed.available && _counter.CanWatch);
    }

    public override void ShowPage()
    {
        base.ShowPage();
        // Without a counter, or with ads disabled, the button and amount keep their current state.
        if (_counter && Build.IsAdsEnable)
        {
            ButtonVideo.SetActive(_counter.CanWatch && Ads.HasRewardVideo());
            _currentGoldAdd = _counter.GetCurrent;
            _numberFree.text = "+" + _currentGoldAdd;
        }
    }

    public void LevelItemClicked(LevelItemUI levelItem)
    {
        if (UIManager.IsLockClick) return;

        SoundController.Instance.RunClickSound();
        Service<GamePlayState>.Instance.ModePlay = ModePlay.Normal;
        // The level number is the item's sibling index, so the hierarchy order must match the
        // level order.
        Service<GamePlayState>.Instance.CurrentLevelSelect = levelItem.transform.GetSiblingIndex();
        // Hiding the page and starting the game wait until the select mark invokes this callback.
        SetSelect(levelItem, () =>
        {
            HideToNextToNewPage();
            GameController.Instance.StartGame(-2, -2, -2);
            UIManager.Instance.TopBarController.gameObject.SetActive(false);
        });
    }

    private void ButtonEndlessClicked()
    {
        if (UIManager.IsLockClick) return;

        SoundController.Instance.RunClickSound();
        Service<GamePlayState>.Instance.ModePlay = ModePlay.Endless;
        HideToNextToNewPage();
        UIManager.Instance.EndlessPage.ShowPage();
    }

    private void ButtonDailyChallengeClicked()
    {
        if (UIManager.IsLockClick) return;

        SoundController.Instance.RunClickSound();
        // Boss Battle and the other mode button do not set ModePlay, so they keep whatever value
        // was set before.
        Service<GamePlayState>.Instance.ModePlay = ModePlay.Normal;
        HideToNextToNewPage();
        UIManager.Instance.DailyChallengePage.ShowPage();
    }

    public void ButtonBossBattleClicked()
    {
        if (UIManager.IsLockClick) return;

        SoundController.Instance.RunClickSound();
        HideToNextToNewPage();
        UIManager.Instance.BossBattlePage.ShowPage();
    }

    public void ButtonHalloweenClicked()
    {
        if (UIManager.IsLockClick) return;

        HideToNextToNewPage();
        UIManager.Instance.HalloweenPage.ShowPage();
    }



    public void ButtonInformationMode()
    {

    }

    public override void HideToBackToPrePage()
    {
        if (UIManager.IsLockClick) return;

        base.HideToBackToPrePage();
    }

    public void SetSelect(LevelItemUI levelItem, Action callBack)
    {
        if (_selectRect)
        {
            // Reparenting centres the mark on the item, and as first sibling it draws behind the
            // item's other children.
            _selectRect.SetParent(levelItem.GetComponent<RectTransform>());
            _selectRect.anchoredPosition = Vector2.zero;
            _selectRect.SetAsFirstSibling();
        }
        levelItem.SetMyState();
        // Every sixth level uses the boss mark: zero-based levels 5, 11 and 17 give (Level + 1) %
        // 6 == 0.
        if ((levelItem.Level + 1) % 6 == 0)
        {
            _levelSelectMark.SetSelectBossLevel(callBack);
        }
        else
        {
            _levelSelectMark.SetSelectNormalLevel(callBack);
        }
    }

    public void BtnAddFree()
    {
        if (_counter && _counter.CanWatch && Ads.HasRewardVideo())
        {
            GameData.Instance.DontLoadAds();
            // The reward adds the value _currentGoldAdd holds when the callback runs, and the
            // second callback cancels the countdown.
            Ads.ShowRewardVideo("Watch_Coin_Select", () =>
            {
                GameData.Instance.PlayerInfo.AddGold(_currentGoldAdd);
            }, () =>
            {
                MonoService<CountDownController>.Instance.CountDownFreeGold.Cancel();
            });
            // The countdown starts right after the video is requested, without waiting for either
            // callback.
            _counter.StartCount();
        }
    }

    public void ClosePage()
    {
        HideToBackToPrePage();
    }

    private void CreateDots()
    {
        Transform parent = _dotPrefab.transform.parent;
        // Removing index 1 each time keeps only the prefab at index 0. DestroyImmediate lowers
        // childCount at once, which ends the loop.
        for (int i = parent.childCount; parent.childCount > 1 && i > 0; i--)
        {
            DestroyImmediate(parent.GetChild(1).gameObject);
        }
        foreach (var level in Levels)
        {
            level.Dots.Clear();
        }

        // DOPath starts from the object's current position, so it is first placed on the first
        // waypoint.
        if (_levelPath.wps.Count > 0)
            _levelPath.transform.position = _levelPath.wps[0];

        // The duration is 1, so PathGetPoint later takes fractions from 0 to 1 of the path.
        var tween = _levelPath.transform.DOPath(_levelPath.wps.ToArray(), 1, PathType.Linear, PathMode.Full3D, 10);
        tween.ForceInit();

        // The dot count scales with path length: a length of 100 gives 180.0, so 179 clones plus
        // the prefab make 180 dots. The loop below visits the same 180 indices.
        float dotCount = tween.PathLength() * 1.8f;
        List<GameObject> dots = new List<GameObject> { _dotPrefab };
        for (int i = 1; i < dotCount; i++)
        {
            GameObject dot = Instantiate(_dotPrefab);
            dot.transform.SetParent(parent);
            dot.transform.localScale = Vector3.one;
            dots.Add(dot);
        }

        int currentIndex = 1;
        List<float> wpsLength = new List<float>();
        for (int i = 0; i < dotCount; i++)
        {
            wpsLength.Clear();
            // Adds up the lengths of the first currentIndex path segments. The check below uses
            // wpLengths[1], so the path needs at least two entries.
            for (int j = 0; j < currentIndex; j++)
            {
                wpsLength.Add(_levelPath.path.wpLengths[j]);
            }
            var currentPos = tween.PathGetPoint(i / dotCount);
            // currentIndex rises by at most one per dot, once the dot's fraction i/dotCount passes
            // the summed length minus the second segment, taken as a fraction of the path length.
            if ((wpsLength.Sum() - _levelPath.path.wpLengths[1]) / tween.PathLength() < i / dotCount)
            {
                currentIndex++;
            }
            // Keeps the page's own z so every dot sits on the page's plane.
            dots[i].transform.position = new Vector3(currentPos.x, currentPos.y, transform.position.z);

            //Add Dot to Levels List
            if (currentIndex - 3 >= 0)
            {
                Levels[currentIndex - 3].Dots.Add(dots[i].GetComponent<Image>());
            }
        }

        // Dots within 0.4 world units of a level icon are destroyed, from that level's list and
        // from the previous level's list.
        var radius = 0.4f;
        for (int i = 0; i < Levels.Count; i++)
        {
            var currentLevelItemUi = Levels[i];
            var inRadiusThisLevelItem = currentLevelItemUi.Dots.FindAll(s => Vector2.Distance(currentLevelItemUi.transform.position, s.transform.position) <= radius);
            if (inRadiusThisLevelItem.Count > 0)
            {
                foreach (var dot in inRadiusThisLevelItem)
                {
                    currentLevelItemUi.Dots.Remove(dot);
                    DestroyImmediate(dot.gameObject);
                }
            }

            if (i > 0)
            {
                var inRadiusLastLevelItem = Levels[i - 1].Dots.FindAll(s => Vector2.Distance(currentLevelItemUi.transform.position, s.transform.position) <= radius);
                if (inRadiusLastLevelItem.Count > 0)
                {
                    foreach (var dot in inRadiusLastLevelItem)
                    {
                        Levels[i - 1].Dots.Remove(dot);
                        DestroyImmediate(dot.gameObject);
                    }
                }
            }
        }
    }
}
