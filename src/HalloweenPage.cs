/*
 * Runs the Halloween hub screen: candy balance, best and last round, an exchange badge, a
 * buy-candy popup with two gem-priced packs, an info popup and a free-candy popup. Play is allowed
 * only on Saturday and Sunday, where a countdown to the next Monday's midnight drives the play
 * button's label and locks the button when it finishes. Starting a run spends one candy and saves
 * before loading the game scene. PlayerPrefs flags make the first free-candy popup appear once and
 * keep the exchange badge lit until the exchange page has been opened.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class HalloweenPage : PageBase
{
    [SerializeField] HalloweenExchangePage _exchangePage;
    [SerializeField] GameObject _buyCandy;
    [SerializeField] GameObject _inforPopup;
    [SerializeField] GameObject _notifiExchange;
    [SerializeField] GameObject _freeCandyPopup;
    [SerializeField] Text _txtCandyNum;
    [SerializeField] Text _txtBestWave;
    [SerializeField] Text _txtLastPlay;
    [SerializeField] Text _txtPlayInfor;
    [SerializeField] Transform _twist;
    [SerializeField] List<BtnBuyCandy> _lsBtnBuyCandies;

    [Header("Button")]
    [SerializeField] private ButtonAnimation _btnExchange;
    [SerializeField] private ButtonAnimation _btnPlay;
    [SerializeField] private ButtonAnimation _btnToBuyCandy;
    [SerializeField] private ButtonAnimation _btnInfor;
    [SerializeField] private ButtonAnimation _btnBuyCandy;
    [SerializeField] private ButtonAnimation _btnBuyCandies;
    [SerializeField] private ButtonAnimation _btnExitInfor;
    [SerializeField] private ButtonAnimation _btnClaimFreeCandy;
    [SerializeField] private ButtonAnimation _btnExitBuy;
    [SerializeField] private ButtonAnimation _btnTap;

    private const string BuyMoreCandy = "BUY MORE CANDIES?";
    private const string NotEnoughCandy = "NOT ENOUGH CANDY!!!";
    private const string ShowNotifiKey = "Show halloween notifi";
    private const string FirstTimeGetCandyKey = "FirstTimeGetCandy";
    /// <summary>
    /// Number of candy packs and of btnBuyN buttons; buyPack must hold at least this many entries.
    /// </summary>
    private const int buyPackNum = 2;

    /// <summary>
    /// When true, going back also re-activates the equipment and home pages and clears this flag.
    /// </summary>
    [HideInInspector] public bool isFromShip;
    /// <summary>
    /// When set, the free-candy popup opens on the next ShowPage and the flag is cleared.
    /// </summary>
    [HideInInspector] public bool isGetFreeCandy = false;

    private bool _isBuyCandyAddBack;
    private bool _isInforAddBack;
    /// <summary>
    /// Both default to 0 when their PlayerPrefs key is missing: 0 means the exchange page was never
    /// opened, or the first free candy was never offered.
    /// </summary>
    private int _showNotifi;
    private int _firstTimeGetCandy;

    /// <summary>
    /// True only while a weekend countdown is running; PlayHalloween does nothing while it is
    /// false.
    /// </summary>
    private bool _canPlay;
    private LocalCountDown _playTime;

    public HalloweenExchangePage exchangePage { get { return _exchangePage; } set { _exchangePage = value; } }

    private void Reset()
    {
        _exchangePage = transform.Find("ExchangePage").GetComponent<HalloweenExchangePage>();
        _buyCandy = transform.Find("BuyPopup").gameObject;
        _inforPopup = transform.Find("InforPopup").gameObject;
        _txtCandyNum = transform.Find("CandyBar/txtNum").GetComponent<Text>();
        _txtBestWave = transform.Find("TxtSet/titleBestRecord/txtBestRecord").GetComponent<Text>();
        _txtLastPlay = transform.Find("TxtSet/titleLastPlay/txtLastPlay").GetComponent<Text>();
        _twist = transform.Find("BossSet/twist").transform;
        _notifiExchange = transform.Find("Infor/btnExchange/Notifi").gameObject;
        _freeCandyPopup = transform.Find("FreeCandyPopup").gameObject;

        _btnExchange = transform.Find("Infor/btnExchange").GetComponent<ButtonAnimation>();
        _btnPlay = transform.Find("BtnPlay").GetComponent<ButtonAnimation>();
        _btnToBuyCandy = transform.Find("CandyBar/btnPlus").GetComponent<ButtonAnimation>();
        _btnInfor = transform.Find("Infor/btnInfor").GetComponent<ButtonAnimation>();
        _btnBuyCandy = _buyCandy.transform.Find("BG/btnBuy1").GetComponent<ButtonAnimation>();
        _btnBuyCandies = _buyCandy.transform.Find("BG/btnBuy2").GetComponent<ButtonAnimation>();
        _btnExitInfor = _inforPopup.transform.Find("BG/btnExit").GetComponent<ButtonAnimation>();
        _btnClaimFreeCandy = _freeCandyPopup.transform.Find("BG/btnClaim").GetComponent<ButtonAnimation>();
        _btnExitBuy = _buyCandy.transform.Find("BG/btnExit").GetComponent<ButtonAnimation>();

        GetBtnBuyCandy();
    }

    /// <summary>
    /// Run from the component's context menu to fill _txtPlayInfor, which Reset does not set.
    /// </summary>
    [ContextMenu("Init")]
    private void Init()
    {
        _txtPlayInfor = _btnPlay.transform.Find("Text").GetComponent<Text>();
    }

    private void OnEnable()
    {
        GetCandyNum();
        SetTxtWave();
        CheckOpenHalloween();
    }

    public override void Awake()
    {
        base.Awake();

        _showNotifi = PlayerPrefs.GetInt(ShowNotifiKey);
        _firstTimeGetCandy = PlayerPrefs.GetInt(FirstTimeGetCandyKey);
    }

    private void Start()
    {
        SetBtnBuyCandy();
        AddBtnEvent();
    }

    private void AddBtnEvent()
    {
        _btnExchange.onClick.AddListener(OpenExchange);
        _btnPlay.onClick.AddListener(PlayHalloween);
        _btnToBuyCandy.onClick.AddListener(() => OpenBuyCandy(BuyMoreCandy));
        _btnInfor.onClick.AddListener(OpenInfor);
        // The pack indexes 0 and 1 match btnBuy1 and btnBuy2 and the first two buyPack entries.
        _btnBuyCandy.onClick.AddListener(() => BuyCandy(0));
        _btnBuyCandies.onClick.AddListener(() => BuyCandy(1));
        _btnExitInfor.onClick.AddListener(() => BackPopup(_inforPopup));
        _btnClaimFreeCandy.onClick.AddListener(ClaimFreeCandy);
        _btnExitBuy.onClick.AddListener(() => BackPopup(_buyCandy));

        _btnTap.onClick.AddListener(TapToBackPopup);
    }

    private void GetBtnBuyCandy()
    {
        for (int i = 0; i < buyPackNum; i++)
        {
            _lsBtnBuyCandies.Add(new BtnBuyCandy());
            // Paths are built from i + 1, so entry 0 reads BG/btnBuy1 and entry 1 reads
            // BG/btnBuy2.
            _lsBtnBuyCandies[i].txtName = _buyCandy.transform.Find("BG/btnBuy" + (i + 1).ToString() + "/txtName").GetComponent<Text>();
            _lsBtnBuyCandies[i].txtPrice = _buyCandy.transform.Find("BG/btnBuy" + (i + 1).ToString() + "/txtPrice").GetComponent<Text>();
        }
    }

    private void SetBtnBuyCandy()
    {
        var candyData = MonoService<GameData>.Instance.HalloweenData;
        for (int i = 0; i < buyPackNum; i++)
        {
            _lsBtnBuyCandies[i].txtName.text = string.Format("Buy x{0}", candyData.buyPack[i].number);
            _lsBtnBuyCandies[i].txtPrice.text = PriceShower.ShowPrice(candyData.buyPack[i].price, true);
        }
    }

    private void GetCandyNum()
    {
        _txtCandyNum.text = MonoService<GameData>.Instance.Inventory.Candies.ToString();
    }

    public override void ShowPage()
    {
        base.ShowPage();
        // Either the first-visit check or the isGetFreeCandy flag can open the same free-candy
        // popup.
        CheckFirstTimeGetCandy();
        CheckGetFreeCandy();
        CheckCanExchange();
        Service<GamePlayState>.Instance.ModePlay = ModePlay.Halloween;
    }

    public override void HideToBackToPrePage()
    {
        // Back closes an open popup before leaving the page, the buy popup first, and is ignored
        // while UIManager reports a click lock.
        if (UIManager.IsLockClick) return;
        if (_buyCandy.activeInHierarchy)
        {
            BackPopup(_buyCandy);
        }
        else if (_inforPopup.activeInHierarchy)
        {
            BackPopup(_inforPopup);
        }
        else if (isFromShip)
        {
            base.HideToBackToPrePage();
            UIManager.Instance.EquipmentPage.gameObject.SetActive(true);
            UIManager.Instance.HomePage.gameObject.SetActive(true);
            isFromShip = false;
        }
        else base.HideToBackToPrePage();
    }

    public void PlayHalloween()
    {
        if (_canPlay)
        {
            // UseCandy returns whether one candy could be spent, and the inventory is saved before
            // the scene load.
            if (MonoService<GameData>.Instance.Inventory.UseCandy(1))
            {
                MonoService<GameData>.Instance.Inventory.SaveData();
                Service<LoadingController>.Instance.LoadGamingScene();
            }
            else OpenBuyCandy(NotEnoughCandy);
        }
    }

    public void OpenExchange()
    {
        _exchangePage.ShowPage();
        // Storing 1 removes the forced badge in CheckCanExchange, and saving keeps it across
        // sessions.
        _showNotifi = 1;
        PlayerPrefs.SetInt(ShowNotifiKey, _showNotifi);
        PlayerPrefs.Save();
        SoundController.Instance.RunClickSound();
    }

    public void OpenBuyCandy(string title)
    {
        _buyCandy.SetActive(true);
        SoundController.Instance.RunClickSound();
        // As first sibling inside the popup, _btnTap is drawn behind the popup's other children,
        // so a tap that reaches it closes the popup through TapToBackPopup.
        _btnTap.transform.SetParent(_buyCandy.transform);
        _btnTap.transform.SetAsFirstSibling();
    }

    public void BackPopup(GameObject popup)
    {
        SoundController.Instance.RunClickSound();
        popup.SetActive(false);
    }

    public void OpenInfor()
    {
        _inforPopup.SetActive(true);
        _btnTap.transform.SetParent(_inforPopup.transform);
        _btnTap.transform.SetAsFirstSibling();
    }

    public void BuyCandy(int id)
    {
        var pack = MonoService<GameData>.Instance.HalloweenData.buyPack[id];
        // When UseGem returns false, no candy is added and an announcement offering gems is shown
        // instead.
        if (MonoService<GameData>.Instance.PlayerInfo.UseGem(pack.price, true))
        {
            MonoService<GameData>.Instance.Inventory.AddCandy(pack.number);
            _txtCandyNum.DOText(MonoService<GameData>.Instance.Inventory.Candies.ToString(), 0.5f);
            // Both records are saved because gems and candies changed together.
            MonoService<GameData>.Instance.PlayerInfo.SaveData();
            MonoService<GameData>.Instance.Inventory.SaveData();
            Events.ItemAction("halloween_buy", "candy", Events.Category.Item, pack.number);
        }
        else
        {
            UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?", TypeReward.Gem, true);
        }
    }

    private void SetTxtWave()
    {
        var player = MonoService<GameData>.Instance.PlayerInfo;
        _txtBestWave.text = string.Format("ROUND {0}", player.halloweenBestWave);
        _txtLastPlay.text = string.Format("ROUND {0}", player.halloweenLastPlay);
    }

    private void Twist()
    {
        // Multiplying by deltaTime turns the twist at 5 degrees per second about the negative z
        // axis, whatever the frame rate.
        _twist.Rotate(Vector3.back * 5 * Time.deltaTime);
    }

    public void CheckCanExchange()
    {
        // Lights the badge at the first reward whose needed item count is met, or at once if the
        // exchange page was never opened. Otherwise each pass hides it. For example, if reward 3
        // needs 5 of its type and the inventory holds 5, the loop stops at i = 3 with the badge
        // on. rewardInfor must hold at least rewardNum entries.
        for (int i = 0; i < _exchangePage.rewardNum; i++)
        {
            var reward = MonoService<GameData>.Instance.HalloweenData.rewardInfor[i];
            if (MonoService<GameData>.Instance.Inventory.HalloweenItems[(int)reward.needed.type] >= reward.needed.number || _showNotifi == 0)
            {
                _notifiExchange.SetActive(true);
                return;
            }
            _notifiExchange.SetActive(false);
        }
    }

    private void CheckGetFreeCandy()
    {
        if (isGetFreeCandy)
        {
            _freeCandyPopup.SetActive(true);
            isGetFreeCandy = false;
        }
    }

    private void CheckFirstTimeGetCandy()
    {
        if (_firstTimeGetCandy == 0)
        {
            // The flag is saved before the popup opens, so the first free candy is offered only
            // once per saved profile.
            _firstTimeGetCandy = 1;
            PlayerPrefs.SetInt(FirstTimeGetCandyKey, _firstTimeGetCandy);
            PlayerPrefs.Save();
            _freeCandyPopup.SetActive(true);
        }
    }

    public void ClaimFreeCandy()
    {
        _freeCandyPopup.SetActive(false);
        MonoService<GameData>.Instance.Inventory.AddCandy(3);
        MonoService<GameData>.Instance.Inventory.SaveData();
        _txtCandyNum.DOText(MonoService<GameData>.Instance.Inventory.Candies.ToString(), 0.5f);
    }

    private void GetPlayTime()
    {
        _playTime = MonoService<CountDownController>.Instance.CountDownHalloween;
        DateTime now = DateTime.Now;
        // Counts the days until next Monday. Saturday (6) gives (1 - 6 + 7) % 7 = 2 and Sunday (0)
        // gives 1, so MaxTime is the seconds from now to Monday 00:00. Only the weekend branch
        // calls this.
        int offset = (1 - (int)DateTime.Today.DayOfWeek + 7) % 7;
        DateTime nextMonday = DateTime.Today.AddDays(offset);
        TimeSpan timeSpan = nextMonday - now;
        _playTime.MaxTime = (int)timeSpan.TotalSeconds;
    }

    private void SetBtnPlay(bool canPlay, bool isGrayScale, bool isShiny, bool canUseAni)
    {
        var grayScale = _btnPlay.GetComponent<_2dxFX_GrayScale>();
        var shiny = _btnPlay.GetComponent<_2dxFX_Shiny_Reflect>();
        // Both effects are switched off before the flags are applied, and _canPlay is set here, so
        // this call alone decides whether Play works.
        grayScale.enabled = shiny.enabled = false;
        _btnPlay.canUseAni = canUseAni;

        _canPlay = canPlay;
        grayScale.enabled = isGrayScale;
        shiny.enabled = isShiny;
    }

    private void CheckOpenHalloween()
    {
        var dayOfWeek = DateTime.Now.DayOfWeek;
        if (dayOfWeek == DayOfWeek.Saturday || dayOfWeek == DayOfWeek.Sunday)
        {
            // The countdown starts only when play is not already enabled, so re-enabling the page
            // during a running weekend keeps the existing timer.
            if (!_canPlay)
            {
                GetPlayTime();
                _playTime.OnTick += () =>
                {
                    _txtPlayInfor.text = string.Format("Ends in {0}", _playTime.GetTime());
                };
                _playTime.StartCountDown(true);
                // When the countdown ends, the label stops updating and the button is locked as on
                // a weekday.
                _playTime.OnComplete = () =>
                {
                    _playTime.OnTick = null;
                    _txtPlayInfor.text = "Only for weekend";
                    SetBtnPlay(false, true, false, false);
                };
                SetBtnPlay(true, false, true, true);
            }
        }
        else
        {
            // On weekdays, any tick handler from an earlier weekend countdown is detached, if a
            // countdown was ever fetched.
            if (_playTime) _playTime.OnTick = null;
            _txtPlayInfor.text = "Only for weekend";
            SetBtnPlay(false, true, false, false);
        }
    }

    private void Update()
    {
        Twist();
    }

    private void TapToBackPopup()
    {
        // Closes the buy popup first if both are open, in the same order as the back button.
        if (_buyCandy.activeInHierarchy)
        {
            BackPopup(_buyCandy);
        }
        else if (_inforPopup.activeInHierarchy)
        {
            BackPopup(_inforPopup);
        }
    }
}
