/*
 * One shop entry for a daily-challenge reward, bound to its config by SetItem. Each started item
 * subscribes CheckCanBuy to the static UpdateData event, so a purchase in any item restyles every
 * subscribed button against the new ticket balance. Locked or unaffordable items get the gray
 * style. A successful buy spends tickets, grants the reward, refreshes the page's ticket label and
 * plays either the overlay icon animation or a currency flow effect.
 */
using Sydelio;
using Sydelio.Common;
using Sydelio.UIComponent;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeShopItem : MonoBehaviour
{
    [SerializeField] private int _id;
    [SerializeField] private Image _icon;
    [SerializeField] private Text _txtEarned;
    [SerializeField] private Text _txtNeeded;
    [SerializeField] private ButtonAnimation _btnBuy;
    [SerializeField] private Image _ticketIcon;
    [SerializeField] private bool _isLock;

    public static System.Action UpdateData;

    [ContextMenu("Init")]
    private void Init()
    {
        _icon = transform.Find("IconMask/icon").GetComponent<Image>();

        _btnBuy = transform.Find("btnClaim").GetComponent<ButtonAnimation>();
        _txtNeeded = _btnBuy.transform.Find("txtNeeded").GetComponent<Text>();
        _txtEarned = transform.Find("txtEarned").GetComponent<Text>();
        _ticketIcon = _btnBuy.transform.Find("Icon").GetComponent<Image>();
    }

    private void Start()
    {
        _btnBuy.onClick.AddListener(OnBuyClick);
        // Added in Start and removed in OnDestroy so that destroyed items are not called through
        // the static event.
        UpdateData += CheckCanBuy;
    }

    private void OnDestroy()
    {
        UpdateData -= CheckCanBuy;
    }

    public void SetItem(int id)
    {
        _id = id;
        DailyChallengeReward reward = MonoService<GameData>.Instance.DailyChallengeData.Rewards[_id];
        _icon.sprite = reward.Icon;
        // Reward types at or after Bullet in the enum get centred anchors and are sized through
        // GameHelper with width 170.
        if (reward.Type >= AllRewardType.Bullet)
        {
            _icon.rectTransform.anchorMin = _icon.rectTransform.anchorMax = Vector2.one * 0.5f;
            GameHelper.SetSizeFollowWidth(_icon, 170);
        }
        _txtNeeded.text = reward.Needed.ToString();
        _txtEarned.text = reward.Number.ToString();
        CheckCanBuy();

    }

    private void OnBuyClick()
    {
        Inventory inventory = MonoService<GameData>.Instance.Inventory;
        DailyChallengeReward reward = MonoService<GameData>.Instance.DailyChallengeData.Rewards[_id];
        DailyChallengePage dailyChallengePage = UIManager.Instance.DailyChallengePage;
        // _isLock is checked first, so a locked item never reaches UseExTicket; the grant happens
        // only when UseExTicket returns true.
        if (!_isLock && inventory.UseExTicket(reward.Needed))
        {
            MonoService<GameData>.Instance.PlayerInfo.GetAllRewardType(reward.Type, reward.ExtendId, reward.Number);
            dailyChallengePage.SetCurTicket();
            UpdateData?.Invoke();
            // Types after Bullet use the overlay animation, while Bullet and earlier types use the
            // currency flow and are cast to TypeReward by integer value.
            if (reward.Type > AllRewardType.Bullet)
            {
                StartCoroutine(dailyChallengePage.Shop.MoveEarnedIcon(_icon));
            }
            else
            {
                EffectCurrency.Instance.IconFlow(_icon.transform.position, reward.Number, (TypeReward)(int)reward.Type);
            }
        }
    }

    private void SetBtnBuy(Sprite btnIcon, Color buyColor, Sprite ticketIcon)
    {
        _btnBuy.GetComponent<Image>().sprite = btnIcon;
        _txtNeeded.color = buyColor;
        _ticketIcon.sprite = ticketIcon;
    }

    private void CheckCanBuy()
    {
        DailyChallengeReward reward = MonoService<GameData>.Instance.DailyChallengeData.Rewards[_id];
        DailyChallengeShop shop = UIManager.Instance.DailyChallengePage.Shop;
        CheckLock();
        if (_isLock)
        {
            SetBtnBuy(DataConfig.Instance.BtnDeactiveGray, shop.CantBuyColor, shop.CantBuyIcon);
        }
        else
        {
            if (MonoService<GameData>.Instance.Inventory.DailyChallengeExTicket >= reward.Needed)
            {
                SetBtnBuy(DataConfig.Instance.BtnActiveBlue, shop.CanBuyColor, shop.CanBuyIcon);
            }
            else
            {
                SetBtnBuy(DataConfig.Instance.BtnDeactiveGray, shop.CantBuyColor, shop.CantBuyIcon);
            }
        }
    }

    private void CheckLock()
    {
        DailyChallengeReward reward = MonoService<GameData>.Instance.DailyChallengeData.Rewards[_id];
        AircraftData aircraft = MonoService<GameData>.Instance.CurrentAircraftData;
        // Level >= 0 counts as owned, so a ship or drone at level 0 already locks its entry; no
        // other reward type is ever locked.
        bool shipLock = reward.Type == AllRewardType.Ship && aircraft.Ships[reward.ExtendId].Level >= 0;
        bool droneLock = reward.Type == AllRewardType.Drone && aircraft.Drones[reward.ExtendId].Level >= 0;
        _isLock = shipLock || droneLock;
    }
}
