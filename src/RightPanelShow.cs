/*
 * Shows the selected card or aircraft in a detail panel with its name, level, stars and combat
 * power, plus the buttons to buy, upgrade, evolve or open an event. UpdateInformation is the entry
 * point. It hides every button and clears the price texts, then picks a branch by item type and
 * ownership state, and the aircraft branch goes on to ShowBuy, ShowUpgrade or ShowMax. Button
 * handlers read the item kept in _data, ask GameData to apply the change, then invoke
 * UpdateContentViewInfo. The video button's state follows the shared ship-buy countdown, which
 * Start subscribes to and ButtonUpgradeVideo restarts after an ad.
 */
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RightPanelShow : MonoBehaviour
{
    /// <summary>
    /// Item currently shown. It is set on every UpdateInformation call, and the button handlers
    /// read it back, so a click always acts on the last item passed in.
    /// </summary>
    private IItemShowable _data;

    [Header("Text infor")]
    [SerializeField]
    private Text Name;
    [SerializeField]
    private Text BuyDescription;
    [SerializeField]
    private Text CardDescription;
    [SerializeField]
    private Text Level;
    [SerializeField]
    private Transform Star;
    [SerializeField] private Text _txtCurCp, _txtNextCp;
    [SerializeField] private GameObject _cpGroup;

    [Header("Text upgrade")]
    [SerializeField]
    private GameObject TxtUpgrade;
    [SerializeField]
    private GameObject TxtMax;
    [SerializeField]
    private GameObject TxtBuy;
    /// <summary>
    /// The three price labels are not serialized. AssignTextInButton fetches them from the first
    /// Text under each button.
    /// </summary>
    private Text _txtCoinUpgrade;
    private Text _txtGemUpgrade;
    private Text _txtVideoUpgrade;
    [SerializeField] private Text _txtCountDownVideo;
    [Header("Button Event")]
    [SerializeField]
    private ButtonAnimation _btaCoinUpgrade;
    [SerializeField]
    private ButtonAnimation _btaGemUpgrade;
    [SerializeField]
    private ButtonAnimation _btaVideoUpgrade;
    [SerializeField]
    private ButtonAnimation _btaCardUpgrade;
    [SerializeField]
    private ButtonAnimation _btaEvent;
    [SerializeField]
    private ButtonAnimation _btaDescript;
    [SerializeField] private ButtonAnimation _btaAircraftEvolve;

    [SerializeField] private GameObject _descriptPanel;
    [SerializeField] private Sprite _inforImg, _closeImg;
    [Header("DescriptGroup")]
    [SerializeField] private Text _txtName;
    [SerializeField] private Image _classIcon;
    [SerializeField] private Text _txtDescript;
    [SerializeField] private Image _classIconInfor;
    private Image _videoImage;
    private LocalCountDown _cdVideo;
    /// <summary>
    /// Both callbacks are invoked without a null check after a successful purchase, so they must be
    /// assigned before any upgrade button is clicked.
    /// </summary>
    public Action UpdateContentViewInfo;
    public Action ShowUpgradeEfx;
    /// <summary>
    /// Indexed by the integer value of SpecialEvent in SetBtnEvent, so entry order must match the
    /// enum values.
    /// </summary>
    [SerializeField] private List<BtnEvent> _lsBtnEvent;
    private AircraftDataShow _aircraftData;
    [System.Serializable]
    public class BtnEvent
    {
        public Sprite Icon;
        public string Title;
    }
    /// <summary>
    /// Gives the coin and gem labels their currency colours from DataConfig. The video label keeps
    /// its own colour.
    /// </summary>
    private void AssignTextInButton()
    {
        _txtCoinUpgrade = _btaCoinUpgrade.gameObject.GetComponentInChildren<Text>();
        _txtCoinUpgrade.color = DataConfig.Instance.DolarColor;
        _txtGemUpgrade = _btaGemUpgrade.gameObject.GetComponentInChildren<Text>();
        _txtGemUpgrade.color = DataConfig.Instance.BlueTxtColor;
        _txtVideoUpgrade = _btaVideoUpgrade.gameObject.GetComponentInChildren<Text>();
    }

    private void AssignEventToButton()
    {
        _btaCoinUpgrade.onClick.AddListener(ButtonUpgradeCoin);
        _btaGemUpgrade.onClick.AddListener(ButtonUpgradeGem);
        _btaVideoUpgrade.onClick.AddListener(ButtonUpgradeVideo);
        _btaCardUpgrade.onClick.AddListener(ButtonUpgradeCard);
        _btaDescript.onClick.AddListener(ButtonDescriptClick);
        _btaAircraftEvolve.onClick.AddListener(ButtonEvolveClick);
        AssignTextInButton();
    }
    /// <summary>
    /// Listeners are added here, once per lifetime. SetBtnEvent is the only place that adds
    /// listeners again, and it clears them first.
    /// </summary>
    private void Awake()
    {
        AssignEventToButton();
    }
    void Start()
    {
        _videoImage = _btaVideoUpgrade.GetComponent<Image>();
        _cdVideo = MonoService<CountDownController>.Instance.CountDownBuyShip;
        // OnTick and OnStateChanged apply the same rule: clickable and white only when the
        // countdown is done, otherwise grey with the remaining time shown under the button.
        _cdVideo.OnTick += () =>
        {
            _btaVideoUpgrade.interactable = _cdVideo.Done;
            _videoImage.color = _cdVideo.Done ? Color.white : Color.gray;
            _txtCountDownVideo.text = _cdVideo.Done ? string.Empty : _cdVideo.GetTime();
        };
        _cdVideo.OnStateChanged += () =>
        {
            _btaVideoUpgrade.interactable = _cdVideo.Done;
            _videoImage.color = _cdVideo.Done ? Color.white : Color.gray;
            _txtCountDownVideo.text = _cdVideo.Done ? string.Empty : _cdVideo.GetTime();
        };
    }

	public void UpdateInformation(IItemShowable newData)
    {
        _data = newData;
        // Buttons and price labels are reset first so nothing from the previously shown item stays
        // visible in any branch below.
        ClearAllButton();
        ClearAllText();
        // A null item blanks the texts and hides the star, combat power, class icon, level and
        // card groups, and returns before the star loop.
        if (newData == null)
        {
            Name.text = string.Empty;
            BuyDescription.text = string.Empty;
            Level.text = string.Empty;
            Star.gameObject.SetActive(false);
            _cpGroup.SetActive(false);
            _classIconInfor.gameObject.SetActive(false);
            _classIconInfor.transform.parent.gameObject.SetActive(false);
            Level.transform.parent.gameObject.SetActive(false);
            Star.parent.gameObject.SetActive(false);
            CardDescription.gameObject.SetActive(false);
            return;
        }
        _classIconInfor.gameObject.SetActive(true);
        Level.transform.parent.gameObject.SetActive(true);
        Star.parent.gameObject.SetActive(true);

        Name.text = newData.NameShow;

        // Cards show a fixed ten-level scale. For example, LevelShow "7" gives "Lvl 7/10" and an
        // enabled brown-text UPGRADE button, while "10" gives a clear, non-interactive button
        // reading MAX.
        if (newData is CardInfo)
        {
            _btaCardUpgrade.gameObject.SetActive(true);
            _btaDescript.gameObject.SetActive(false);
            _cpGroup.SetActive(false);
            _classIconInfor.transform.parent.gameObject.SetActive(false);
            CardDescription.gameObject.SetActive(true);
            BuyDescription.gameObject.SetActive(false);
            CardDescription.text = newData.DescriptionShow;
            Level.text = $"Lvl {newData.LevelShow}/10";
            if (newData.LevelShow.Equals("10"))
            {
                SetCardUpgradeBtn(Color.clear, "MAX", Color.green, false);
            }
            else
            {
                SetCardUpgradeBtn(Color.white, "UPGRADE", new Color(0.54901963f, 0.23137255f, 0f, 1f), true);

            }
        }
        else
        {
            // Any item that is not a CardInfo is treated as an aircraft.
            AircraftDataShow data = (AircraftDataShow)newData;
            _btaDescript.gameObject.SetActive(true);
            CardDescription.gameObject.SetActive(false);
            SetTxtDescriptGroup(newData.NameShow, data.ClassIconShow, newData.DescriptionShow);
            Level.text = newData.LevelShow;
            if (data == null) return;
            // CurrentLevel -1 marks an aircraft not owned yet. Otherwise it indexes Levels: with 5
            // levels, CurrentLevel 4 prices the upgrade from Levels[4], and CurrentLevel 5 reaches
            // the max branch.
            if (data.CurrentLevel == -1)
            {
                ShowBuy(data);
                SetCpShow(false, data);
                BuyDescription.gameObject.SetActive(true);
                BuyDescription.text = data.BuyDescriptionShow;
            }
            else
            {
                if (data.CurrentLevel < data.Levels.Count)
                {
                    ShowUpgrade(data);
                    SetCpShow(true, data);
                    BuyDescription.gameObject.SetActive(false);
                }
                else
                {
                    SetCpShow(false, data);
                    ShowMax(data);
                }
            }
        }
        Star.gameObject.SetActive(true);
        // Shows the first NumberStarShow children and hides the rest. For example, with 5 children
        // and 3 stars, children 0 to 2 are shown.
        for (int i = 0; i < Star.childCount; i++)
        {
            Star.GetChild(i).gameObject.SetActive(i < newData.NumberStarShow);
        }
    }

    private void ShowMax(AircraftDataShow data)
    {
        TxtMax.SetActive(true);
        BuyDescription.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tried in priority order: the video unlock when the aircraft has videos and ads are enabled,
    /// then the special event button, then the coin and gem prices.
    /// </summary>
    private void ShowBuy(AircraftDataShow data)
    {
        if (data.VideoCount > 0 && Build.IsAdsEnable)
        {
            _btaVideoUpgrade.gameObject.SetActive(true);
            // Read here, not from the fields Start sets: the page that opens this panel shows its
            // craft before Start has run.
            var cdVideo = MonoService<CountDownController>.Instance.CountDownBuyShip;
            _btaVideoUpgrade.interactable = cdVideo.Done;
            _btaVideoUpgrade.GetComponent<Image>().color = cdVideo.Done ? Color.white : Color.gray;
            _txtVideoUpgrade.text = $"{data.VideoSeen} / {data.VideoCount}";
        }
        else if (data.Event != SpecialEvent.None)
        {
            SetBtnEvent(data.Event);
            // While that ship slot's level is below zero, the event button is the only buy option
            // left visible.
            if(MonoService<GameData>.Instance.CurrentAircraftData.Ships[6].Level < 0)
            {
            _btaGemUpgrade.gameObject.SetActive(false);
                _btaCoinUpgrade.gameObject.SetActive(false);
            }
        }
        else
        {
            // ShowBuy is reached only when CurrentLevel is -1, so on that path the buttons show
            // only when VideoCount > 0.
            _btaGemUpgrade.gameObject.SetActive(data.CurrentLevel >= 0 || data.VideoCount > 0);
            _btaCoinUpgrade.gameObject.SetActive(data.CurrentLevel >= 0 || data.VideoCount > 0);
            _txtCoinUpgrade.text = PriceShower.ShowPrice(data.CoinPrice, true);
            _txtGemUpgrade.text = PriceShower.ShowPrice(data.GemPrice, true);
        }
    }
    /// <summary>
    /// Prices come from the entry at the current level. When the aircraft can evolve, the coin and
    /// gem buttons are hidden and the evolve button shows instead.
    /// </summary>
    private void ShowUpgrade(AircraftDataShow data)
    {
        _btaGemUpgrade.gameObject.SetActive(data.Levels[data.CurrentLevel].Gem > 0 && !data.CheckCanEvolve());
        _btaCoinUpgrade.gameObject.SetActive(data.Levels[data.CurrentLevel].Coin > 0 && !data.CheckCanEvolve());
        _btaAircraftEvolve.gameObject.SetActive(data.CheckCanEvolve());
        _txtCoinUpgrade.text = PriceShower.ShowPrice(data.Levels[data.CurrentLevel].Coin, true);
        _txtGemUpgrade.text = PriceShower.ShowPrice(data.Levels[data.CurrentLevel].Gem, true);
    }

    /// <summary>
    /// The third Upgrade argument chooses the currency: true here for coin, false in
    /// ButtonUpgradeGem. A false result opens the top-up announcement for that currency.
    /// </summary>
    public void ButtonUpgradeCoin()
    {
        _aircraftData = (AircraftDataShow)_data;
        if (_aircraftData == null) return;
        if (MonoService<GameData>.Instance.Upgrade(EquipmentPage.TypeItemSelected, _aircraftData.Order, true))
        {
            Debug.Log("Upgrade success");
            UpdateContentViewInfo();
            PlayerInfo.AfterLoadData?.Invoke();
            ShowUpgradeEfx();
        }
        else
        {
            UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?", TypeReward.Coin, true);
            Debug.Log("Upgrade fail");
        }
    }
    public void ButtonUpgradeGem()
    {
        _aircraftData = (AircraftDataShow)_data;
        if (_aircraftData == null) return;
        if (MonoService<GameData>.Instance.Upgrade(EquipmentPage.TypeItemSelected, _aircraftData.Order, false))
        {
            Debug.Log("Upgrade success");
            UpdateContentViewInfo();
            PlayerInfo.AfterLoadData?.Invoke();
            ShowUpgradeEfx();
        }
        else
        {
            UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?", TypeReward.Gem, true);
            Debug.Log("Upgrade fail");
        }
    }

    /// <summary>
    /// The reward callback records the view in GameData and refreshes the counter. The skip or fail
    /// callback stops the countdown so the button becomes usable again.
    /// </summary>
    public void ButtonUpgradeVideo()
    {
        _aircraftData = (AircraftDataShow)_data;
        if (_aircraftData == null) return;
   
        bool isSkipOrFail = false;
        Ads.ShowRewardVideo("GetShip_" + _aircraftData.Order,
            () =>
            {
                MonoService<GameData>.Instance.WatchVideo(EquipmentPage.TypeItemSelected, _aircraftData.Order);
                UpdateContentViewInfo();
                _btaVideoUpgrade.interactable = _cdVideo.Done;
                _videoImage.color = _cdVideo.Done ? Color.white : Color.gray;
                _txtVideoUpgrade.text = $"{((AircraftDataShow)_data).VideoSeen} / {((AircraftDataShow)_data).VideoCount}";

            }
          ,
            () =>
            {
                isSkipOrFail = true;
                _cdVideo.StopImmediately();
                _btaVideoUpgrade.interactable = _cdVideo.Done;
                _videoImage.color = _cdVideo.Done ? Color.white : Color.gray;
                
            });
        // The countdown starts unless the failure callback already ran before ShowRewardVideo
        // returned. If the failure comes later, that callback stops the countdown started below.
        if (isSkipOrFail)
        {
            return;
        }
        _cdVideo.StartCountDown(true);

    }
    private void ButtonUpgradeCard()
    {
        UIManager.Instance.EquipmentPage.ButtonUpgrade();
    }
    /// <summary>
    /// TxtUpgrade, TxtMax and TxtBuy are hidden. If any cached price label is missing, for example
    /// when this runs on an inactive panel whose Awake has not run, the labels are fetched again
    /// before being cleared.
    /// </summary>
    private void ClearAllText()
    {
        TxtUpgrade.SetActive(false);
        TxtMax.SetActive(false);
        TxtBuy.SetActive(false);
        if (!_txtCoinUpgrade || !_txtGemUpgrade || !_txtVideoUpgrade)
        {
            AssignTextInButton();
        }
        _txtGemUpgrade.text = string.Empty;
        _txtCoinUpgrade.text = string.Empty;
        _txtVideoUpgrade.text = string.Empty;
    }

    private void ClearAllButton()
    {
        _btaCoinUpgrade.gameObject.SetActive(false);
        _btaGemUpgrade.gameObject.SetActive(false);
        _btaVideoUpgrade.gameObject.SetActive(false);
        _btaCardUpgrade.gameObject.SetActive(false);
        _btaEvent.gameObject.SetActive(false);
        _btaAircraftEvolve.gameObject.SetActive(false);
        _btaDescript.gameObject.SetActive(false);
    }
    /// <summary>
    /// Icon and title come from the list entry matching the event. Listeners are removed first so
    /// repeated calls do not stack handlers. Events other than Halloween and DailyChallenge leave
    /// the button with no handler.
    /// </summary>
    private void SetBtnEvent(SpecialEvent sEvent)
    {
        _btaEvent.gameObject.SetActive(true);
        _btaEvent.GetComponent<Image>().sprite = _lsBtnEvent[(int)sEvent].Icon;
        _btaEvent.transform.GetChild(0).GetComponent<Text>().text = _lsBtnEvent[(int)sEvent].Title;
        _btaEvent.onClick.RemoveAllListeners();
        switch (sEvent)
        {
            case SpecialEvent.Halloween:
                _btaEvent.onClick.AddListener(ButtonHalloweenClick);
                break;
            case SpecialEvent.DailyChallenge:
                _btaEvent.onClick.AddListener(ButtonDailyChallengeClick);
                break;
        }
    }
    private void SetCardUpgradeBtn(Color btnColor, string descript, Color txtColor, bool interactable)
    {
        _btaCardUpgrade.GetComponent<Image>().color = btnColor;
        Text txtDes = _btaCardUpgrade.GetComponentInChildren<Text>();
        txtDes.text = descript;
        txtDes.color = txtColor;
        _btaCardUpgrade.interactable = interactable;
    }
    /// <summary>
    /// The panel's current x scale stands in for its open state. Below 1 it opens with the close
    /// icon, otherwise it shrinks to zero with the info icon.
    /// </summary>
    private void ButtonDescriptClick()
    {
        if (_descriptPanel.transform.localScale.x < 1 /*Descript Panel is not active*/)
        {
            DescriptPanelSetting(_closeImg, Vector2.one);
        }
        else
        {
            DescriptPanelSetting(_inforImg, Vector2.zero);
        }
    }
    private void DescriptPanelSetting(Sprite img, Vector2 scale)
    {
        _btaDescript.GetComponent<Image>().sprite = img;
        // Scales over 0.2 seconds with DOTween, so the check in ButtonDescriptClick sees
        // intermediate values while the tween is running.
        _descriptPanel.transform.DOScale(scale, .2f);
    }
    private void SetTxtDescriptGroup(string name, Sprite classIcon, string descript)
    {
        _classIconInfor.transform.parent.gameObject.SetActive(true);
        _txtName.text = $"Name: {name}";
        // The same class sprite goes to both icons, and each is resized to the sprite's native
        // size.
        _classIconInfor.sprite = _classIcon.sprite = classIcon;
        _classIcon.SetNativeSize();
        _classIconInfor.SetNativeSize();
        _txtDescript.text = descript;
    }
    private void SetCpShow(bool isShowCp, AircraftDataShow data)
    {
        _cpGroup.SetActive(isShowCp);
        if (isShowCp)
        {
            // When the aircraft can evolve, the current label reads MAX LVL and the next label
            // shows the max level of the next evolution step. Otherwise it shows the current and
            // next combat power.
            if (data.CheckCanEvolve())
            {
                _txtCurCp.text = "MAX LVL";
                _txtNextCp.text = data.GetEvolveData(1).MaxLvl.ToString();
            }
            else
            {
                _txtCurCp.text = data.GetCp(0);
                _txtNextCp.text = data.GetCp(1);
            }
        }
    }
    /// <summary>
    /// Opens the evolve popup and deactivates the bottom card panel's buttons.
    /// </summary>
    private void ButtonEvolveClick()
    {
        UIManager.Instance.EquipmentPage.AircraftEvolvePopup.gameObject.SetActive(true);
        UIManager.Instance.EquipmentPage.BottomPanelCard.DeactiveBtn();
    }
    /// <summary>
    /// Hides the equipment and home pages, moves the Halloween exchange view to ships and sets
    /// isFromShip.
    /// </summary>
    private void ButtonHalloweenClick()
    {
        UIManager.Instance.HalloweenPage.ShowPage();
        UIManager.Instance.EquipmentPage.gameObject.SetActive(false);
        UIManager.Instance.HomePage.gameObject.SetActive(false);
        UIManager.Instance.HalloweenPage.exchangePage.MoveToShip();
        UIManager.Instance.HalloweenPage.isFromShip = true;
    }
    /// <summary>
    /// Opens daily challenge through its from-ship entry, sets play mode to Normal and hides the
    /// equipment and home pages.
    /// </summary>
    private void ButtonDailyChallengeClick()
    {
        UIManager.Instance.DailyChallengePage.OpenFromShip();
        Service<GamePlayState>.Instance.ModePlay = ModePlay.Normal;
        UIManager.Instance.EquipmentPage.gameObject.SetActive(false);
        UIManager.Instance.HomePage.gameObject.SetActive(false);

    }

}
