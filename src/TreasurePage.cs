/*
 * Runs the treasure-box page. It shows the price and box count for the selected type, buys boxes
 * with gems, and opens one to roll five rewards, each a card of a star tier or coin, gem or fuel.
 * Open uses the box's pity counter (time) to pick a rate row. GetReward fills the five EarnedCard
 * slots and resets the counter if the target tier comes up, and Open raises the counter only if it
 * did not. Claim resets the reveal, and the first box type has a once-only free opening with a
 * countdown.
 */
using DG.Tweening;
using Sydelio.Common;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static DataConfig;

public class TreasurePage : PageBase
{
    public const string showCard = "EarnedCardShow";

    /// <summary>
    /// PlayerPrefs key that keeps IsOpenedFree across sessions.
    /// </summary>
    const string OPENED_FREE_KEY = "OpenedFreeKey";
    private const int _treasureNum = 3;
    private const int _rewardNum = 5;

    [Header("Default sprite")]
    public Sprite coinEarn;
    public Sprite gemEarn;
    public Sprite fuelEarn;
    /// <summary>
    /// Filled in Start from the first five children of earnedCardSet; each opening writes one
    /// reward into each slot by index.
    /// </summary>
    [HideInInspector]
    public EarnedCard[] arrEarnedCard = new EarnedCard[_rewardNum];
    public TreasureType selectedType;

    [Header("Array reward")]
    public TreasureCell[] arrCell = new TreasureCell[_treasureNum];

    [Header("For open")]
    public GameObject openedPanel;
    public GameObject earnedCardSet;
    public GameObject openedEffect;
    public GameObject OpeningEffect;

    [Header("Main box")]
    public SkeletonGraphic showIcon;
    public SkeletonAnimation openedIcon;
    public Transform SelectFrame;

    [Header("Show information")]
    public Text txtPrice;
    public int countCard;

    public ShowTreasureReward showRewards;


    public LocalCountDown CountDownBox;
    /// <summary>
    /// Set during one opening when the target tier card is given; Open reads it after GetReward to
    /// decide whether the pity counter grows.
    /// </summary>
    bool _isGetTarget;

    [Header("Set button")]
	[SerializeField]
	ButtonAnimation _btnOpen;
    [SerializeField]
    ButtonAnimation _btnBuy;
    [SerializeField]
    ButtonAnimation _btnClaim;

    [SerializeField]
    Text _txtBoxName;

    public ButtonAnimation BtnClaim { get { return _btnClaim; } }

    /// <summary>
    /// 0 while the free opening of the first type is available, 1 from that opening until
    /// GetFreeBox sets it back.
    /// </summary>
    public int IsOpenedFree;

    public override void Awake()
    {
        base.Awake();
        CountDownBox = MonoService<CountDownController>.Instance.CountDownBox;
        IsOpenedFree = PlayerPrefs.GetInt(OPENED_FREE_KEY);
    }

    // Use this for initialization
    void Start()
    {
        _btnBuy.onClick.AddListener(BuyMore);
		_btnOpen.onClick.AddListener(Open);
		_btnClaim.onClick.AddListener(Claim);

        // Start shows the Bad type; OnEnable later refreshes for whichever type is selected.
        CheckOpen(TreasureType.Bad);
        GetPrice(TreasureType.Bad);
        GetEarnedCard();
    }

    private void OnEnable()
    {
        CheckOpen(selectedType);
    }

    public void CheckOpen(TreasureType type)
    {
        // Only the sprite changes here; Open checks the count itself, so pressing the gray button
        // does nothing.
        if (MonoService<GameData>.Instance.Inventory.Treasures[(int)(type)].num <= 0)
        {
            _btnOpen.GetComponent<Image>().sprite = DataConfig.Instance.BtnDeactiveGray;
        }
        else
        {
            _btnOpen.GetComponent<Image>().sprite = DataConfig.Instance.BtnActiveYellow;
        }
    }

    public void GetPrice(TreasureType type)
    {
        int price = MonoService<GameData>.Instance.TreasureData.lsTreasureInfor[(int)(type)].price;
        txtPrice.text = PriceShower.ShowPrice(price);
    }

    private void GetEarnedCard()
    {
        for (int i = 0; i < _rewardNum; i++)
        {
            // Needs at least five children under earnedCardSet, ordered like the reward slots.
            arrEarnedCard[i] = earnedCardSet.transform.GetChild(i).GetComponent<EarnedCard>();
        }
    }

    void Claim()
    {
        OpeningEffect.SetActive(true);

        MonoService<GameData>.Instance.BackupData.AddCurrency();

        Ani.Play("Show");
        openedEffect.SetActive(false);
        // Initialize(true) rebuilds the opened box with a fresh animation state, so the event
        // handler is subscribed again afterwards.
        openedIcon.Initialize(true);
        openedIcon.AnimationState.Event += openedIcon.GetComponent<OpenTreasureEvent>().HandleEvent;

        countCard = 0;
        openedPanel.SetActive(false);
        _btnClaim.gameObject.SetActive(false);
        for (int i = 0; i < _rewardNum; i++)
        {
            arrEarnedCard[i].backSide.SetActive(true);
        }

        UIManager.Instance.ProfilePage.GetAllCard();
    }

    void Open()
    {
        TreasureInfor infor = MonoService<GameData>.Instance.TreasureData.lsTreasureInfor[(int)selectedType];

        PlayerTreasure userTreasure = MonoService<GameData>.Instance.Inventory.Treasures[(int)(selectedType)];
        if (userTreasure.num > 0)
        {
            QuestController.Instance.AddAchievementProgress(QuestType.OpenBox, ((int)(selectedType)), 1);
			QuestController.Instance.AddMissionProgress(QuestType.OpenBox, -1, 1);
			_isGetTarget = false;
            // The rate row is chosen by the counter before this opening changes it, so time must
            // stay below the row count of lsRate. _isGetTarget is cleared first because GetReward
            // only ever sets it.
            GetReward(selectedType, infor.lsRate[userTreasure.time].ToArray(), infor.earnedTargetRate.ToArray());
            userTreasure.num--;
            // Example: with no target this time, time goes from 2 to 3 and the next opening uses
            // row 3; a target reset it to 0 inside GetReward, and it stays 0.
            if (!_isGetTarget)
            {
                userTreasure.time++;
            }

            CheckOpen(selectedType);
            arrCell[(int)(selectedType)].ShowNumber(userTreasure.num);
            MonoService<GameData>.Instance.Inventory.SaveData();
            openedPanel.SetActive(true);

            if ((int)selectedType == 0 && IsOpenedFree == 0)
            {
                MonoService<GameData>.Instance.Inventory.FirstTimeOpenBox();
                IsOpenedFree = 1;
                SaveOpenedFree();
                arrCell[0].txtTime.text = string.Empty;
                CountDownBox.StartCountDown(true);
                // Subscribed on each free opening; GetFreeBox assigns null to OnTick, which drops
                // this handler before another is added.
                CountDownBox.OnTick += () =>
                {
                    arrCell[0].txtTime.text = CountDownBox.GetTime();
                };
            }
        }
    }

    public void AddBox(TreasureType type, int count = 1)
    {
        PlayerTreasure userTreasure = MonoService<GameData>.Instance.Inventory.Treasures[(int)(type)];

        MonoService<GameData>.Instance.Inventory.AddTreasure(type, count);
        CheckOpen(type);
        arrCell[(int)type].ShowNumber(userTreasure.num);
        MonoService<GameData>.Instance.Inventory.SaveData();
    }

    private void BuyMore()
    {
        // UseGem returns whether the price was paid; only then is a box added, otherwise the
        // player is offered gems.
        if (MonoService<GameData>.Instance.PlayerInfo.UseGem(
            MonoService<GameData>.Instance.TreasureData.lsTreasureInfor[(int)selectedType].price))
        {
            AddBox(selectedType);
            MonoService<GameData>.Instance.isAddTreasure = false;
        }
        else
        {
			UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?", TypeReward.Gem, true);
		}
    }

    /// <summary>
    /// Weighted pick: the roll walks down the weights, losing each one it passes. Example: weights
    /// 50, 30, 20 and a roll of 65 pass index 0, leave 15, and return 1. If the weights total less
    /// than the roll, rate.Length is returned.
    /// </summary>
    private int GetItemIndex(float[] rate)
    {
        // The int overload of Random.Range excludes the max, so the roll is 0..99, one point for
        // each of the 100 that the rates add up to.
        float rand = Random.Range(0, 100);
        int i = 0;
        for (i = 0; i < rate.Length; ++i)
        {
            float weight = rate[i];
            if (rand < weight)
            {
                break;
            }
            rand -= weight;
        }
        return i;
    }

    private int GetItemIndex(int[] rate)
    {
        float rand = Random.Range(0, 100);
        int i = 0;
        for (i = 0; i < rate.Length; ++i)
        {
            if (rand < rate[i])
            {
                break;
            }
            rand -= rate[i];
        }
        return i;
    }

    void ShowCardInfor(int index, string name, string effect, Sprite icon, Sprite frame)
    {
        arrEarnedCard[index].txtName.text = name;
        arrEarnedCard[index].txtEffect.text = effect;
        arrEarnedCard[index].icon.sprite = icon;
        arrEarnedCard[index].frame.sprite = frame;
        arrEarnedCard[index].level.gameObject.SetActive(true);
    }

    /// <summary>
    /// Example: Gem with 10 gives the name GEM and the line "Gem: + 10"; currency slots use the
    /// first frame and hide the level badge.
    /// </summary>
    void ShowItem(int index, TreasureReward reward, int number, Sprite icon)
    {
        arrEarnedCard[index].txtName.text = reward.ToString().ToUpper();
        arrEarnedCard[index].txtEffect.text = reward + ": + " + number;
        arrEarnedCard[index].icon.sprite = icon;
        arrEarnedCard[index].frame.sprite = DataConfig.Instance.BoundCards[0];
        arrEarnedCard[index].level.gameObject.SetActive(false);
        arrEarnedCard[index].currency = reward;
    }

    /// <summary>
    /// rewardIndex is the star tier from 0 upward: it picks the card-type rate row and the frame,
    /// and StarType gets rewardIndex + 1.
    /// </summary>
    void GetCard(int rewardIndex, int index)
    {
        int cardType = GetItemIndex(MonoService<GameData>.Instance.TreasureData.lsCardRate[rewardIndex].ToArray());
        int cardId = MonoService<GameData>.Instance.CardData.CardIndex(
            (CardType)cardType, (StarType)(rewardIndex + 1));

        PlayerCard card = new PlayerCard(cardId);
        CardInfo cardInfo = MonoService<GameData>.Instance.CardData.GetInfo(cardId);
        card.Numeral = cardInfo.Numeral;

        ShowCardInfor(index, cardInfo.NameShow, cardInfo.Info, cardInfo.Icon, DataConfig.Instance.BoundCards[rewardIndex]);
        MonoService<GameData>.Instance.Inventory.AddCard(card);
        QuestController.Instance.AddAchievementProgress(QuestType.CountCard, rewardIndex, 1);
    }
    /// <summary>
    /// Each slot first rolls normalRate; 0 to 4 are card tiers, 5 to 7 coin, gem and fuel, and any
    /// other value leaves the slot unchanged.
    /// </summary>
    void GetReward(TreasureType selected, float[] normalRate, float[] earnedTargetRate)
    {
        TreasureInfor treasureInfor = MonoService<GameData>.Instance.TreasureData.lsTreasureInfor[(int)selected];
        PlayerTreasure userTreasure = MonoService<GameData>.Instance.Inventory.Treasures[(int)selected];
        for (int i = 0; i < _rewardNum; i++)
        {
            //random card index
            int rand = GetItemIndex(normalRate);
            // Example: timeToGetTarget 5 and time 4 make slot 0 a target card and reset time to 0;
            // slots 1 to 4 then fall to the else branch and roll from earnedTargetRate.
            if (_isGetTarget || userTreasure.time >= treasureInfor.timeToGetTarget - 1)
            {
                if (userTreasure.time != 0)
                {
                    GetCard(treasureInfor.target, i);
                    userTreasure.time = 0;
                    _isGetTarget = true;
                    continue;
                }
                else
                {
                    rand = GetItemIndex(earnedTargetRate);
                }

            }
            // A rolled tier equal to the target counts as hitting it, with the same reset as the
            // guaranteed path.
            if (rand <= 4)
            {
                if (rand == treasureInfor.target)
                {
                    _isGetTarget = true;
                    GetCard(treasureInfor.target, i);
                    userTreasure.time = 0;
                }
                else
                    GetCard(rand, i);
            }
            else
            {
                int amount = 0;
                switch (rand)
                {
                    case 5:
                        {
                            amount = treasureInfor.CoinEarned;
                            ShowItem(i, TreasureReward.Coin, amount, coinEarn);
                            // The first argument picks the currency: 0 coin, 1 gem, 2 fuel,
                            // matching the cases.
                            MonoService<GameData>.Instance.BackupData.GetCurrency(0, amount);
                            break;
                        }
                    case 6:
                        {
                            amount = treasureInfor.GemEarned;
                            ShowItem(i, TreasureReward.Gem, amount, gemEarn);
                            MonoService<GameData>.Instance.BackupData.GetCurrency(1, amount);
                            break;
                        }
                    case 7:
                        {
                            amount = treasureInfor.FuelEarned;
                            ShowItem(i, TreasureReward.Fuel, amount, fuelEarn);
                            MonoService<GameData>.Instance.BackupData.GetCurrency(2, amount);
                            break;
                        }
                }
            }
        }
        MonoService<GameData>.Instance.Inventory.SaveData();
        MonoService<GameData>.Instance.BackupData.SaveData();
    }

    public void ChangeIcon(int skinId)
    {
        // Skin names are the id plus one, so id 0 uses skin "1"; the shown and the opened box
        // switch together.
        showIcon.initialSkinName = (skinId + 1).ToString();
        showIcon.Initialize(true);

        openedIcon.initialSkinName = (skinId + 1).ToString();
        openedIcon.Initialize(true);
        openedIcon.AnimationState.Event += openedIcon.GetComponent<OpenTreasureEvent>().HandleEvent;

    }

    public void PlayAniShowCard()
    {
        Ani.Play(showCard);
    }

	public override void ShowPage()
	{
		base.ShowPage();		
		showRewards.ResetPoint();
    }

	public override void HideToBackToPrePage()
	{
		base.HideToBackToPrePage();
        CheckShowNotifi();
	}

    /// <summary>
    /// The badge stays on if any box type still has at least one box; it goes off only after every
    /// type is checked.
    /// </summary>
    public void CheckShowNotifi()
    {
        var inventory = MonoService<GameData>.Instance.Inventory;
        for (int i = 0; i < inventory.Treasures.Count; i++)
        {
            if (inventory.Treasures[i].num > 0)
            {
                UIManager.Instance.HomePage.NotifiTreasure.SetActive(true);
                return;
            }
        }
        UIManager.Instance.HomePage.NotifiTreasure.SetActive(false);
    }

    public void SetSelectedFrame(Transform parent)
    {
        SelectFrame.SetParent(parent);
        SelectFrame.transform.localPosition = new Vector2(0, 12);
    }

    /// <summary>
    /// Makes the free box available again; clearing OnTick stops the countdown from overwriting the
    /// Free label.
    /// </summary>
    public void GetFreeBox(Text txtTime)
    {
        IsOpenedFree = 0;
        CountDownBox.OnTick = null;
        txtTime.text = "Free";
        SaveOpenedFree();
    }

    void SaveOpenedFree()
    {
        PlayerPrefs.SetInt(OPENED_FREE_KEY, IsOpenedFree);
        PlayerPrefs.Save();
    }

    public void ChangeBoxName()
    {
        _txtBoxName.text = MonoService<GameData>.Instance.TreasureData.lsTreasureInfor[(int)selectedType].name;
    }
}
