/*
 * Fills one market slot from the slot data and the market's offer table, and handles its two
 * buttons. SetSlot is the single refresh: it reads whether the slot is open, clears both buttons'
 * listeners and wires only the one that applies, so calling it again after any change never stacks
 * listeners. Watching a video counts toward opening the slot, and buying charges gems or gold and
 * marks the slot sold; both paths end by calling SetSlot again.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the black market. A locked slot opens after its number of videos; an open slot
/// shows its offer, bought once with its currency until the market resets.
/// </summary>
public class BlackMarketSlotUI : MonoBehaviour
{
    [SerializeField] private Image _icon;
    [SerializeField] private Text _txtNumber;
    [SerializeField] private Text _txtPrice;
    [SerializeField] private ButtonAnimation _btnBuy;
    [SerializeField] private GameObject _sold;
    [SerializeField] private GameObject _lock;
    [SerializeField] private Text _txtUnlock;
    [SerializeField] private ButtonAnimation _btnUnlock;

    private int _id;

    public void SetSlot(int id)
    {
        _id = id;
        var gameData = MonoService<GameData>.Instance;
        var slotData = gameData.BlackMarketSlotData;
        bool isUnlock = slotData.CheckUnlock(id);
        _lock.SetActive(!isUnlock);
        _btnUnlock.onClick.RemoveAllListeners();
        _btnBuy.onClick.RemoveAllListeners();
        if (!isUnlock)
        {
            _icon.sprite = UIManager.Instance.BlackMarketPage.LockSprite;
            _txtNumber.text = string.Empty;
            _btnBuy.gameObject.SetActive(false);
            _sold.SetActive(false);
            // Progress reads as watched over needed, e.g. "2/5" after two of five videos.
            _txtUnlock.text = string.Format("{0}/{1}", slotData.GetAdsWatched(id), GetUnlockNum());
            _btnUnlock.onClick.AddListener(OnUnlockClick);
            return;
        }

        // The slot's offer id indexes Infors; the icon, the count ("x" plus the formatted Number)
        // and the price all come from that entry.
        var infor = gameData.BlackMarketData.Infors[slotData.GetSlotInforId(id)];
        _icon.sprite = infor.Icon;
        _txtNumber.text = "x" + PriceShower.ShowPrice(infor.Number);
        _txtPrice.text = PriceShower.ShowPrice(infor.Price) + " " + infor.Currency;
        bool isSold = slotData.GetSold(id);
        _sold.SetActive(isSold);
        _btnBuy.gameObject.SetActive(!isSold);
        if (!isSold)
            _btnBuy.onClick.AddListener(OnBuyClick);
    }

    /// <summary>
    /// Videos needed to open the slot; a player without ads has a count of its own.
    /// </summary>
    private int GetUnlockNum()
    {
        var slot = MonoService<GameData>.Instance.BlackMarketData.Slot[_id];
        return GameData.IsRemoveAds ? slot.NoAdsUnlockNum : slot.UnlockNum;
    }

    private void OnUnlockClick()
    {
        // The id is copied so the reward callback works on the slot that was clicked.
        int id = _id;
        AdsModify.ShowRewardVideo("UnlockMarketSlot", AdsType.Reset_shop.ToString(), () =>
        {
            var slotData = MonoService<GameData>.Instance.BlackMarketSlotData;
            slotData.WatchAds(id);
            // Once the count reaches the threshold the slot opens, and the refresh switches it to
            // the offer view.
            if (slotData.GetAdsWatched(id) >= GetUnlockNum())
                slotData.UnlockSlot(id);
            SetSlot(id);
        });
    }

    private void OnBuyClick()
    {
        var gameData = MonoService<GameData>.Instance;
        var slotData = gameData.BlackMarketSlotData;
        // A sold slot is refused here too, not only by its hidden button.
        if (slotData.GetSold(_id)) return;
        var infor = gameData.BlackMarketData.Infors[slotData.GetSlotInforId(_id)];
        bool isGem = infor.Currency == CurrencyType.Gem;
        // Gem offers spend gems and every other currency spends gold; a short balance is left
        // untouched and the notice shows.
        bool isPaid = isGem ? gameData.PlayerInfo.UseGem(infor.Price) : gameData.PlayerInfo.UseGold(infor.Price);
        if (!isPaid)
        {
            UIManager.Instance.Announce.StartAnnounce("Not enough " + infor.Currency, isGem ? TypeReward.Gem : TypeReward.Coin);
            return;
        }
        // The reward is granted before the slot is marked sold and redrawn.
        gameData.PlayerInfo.GetAllRewardType(infor.RewardType, infor.ExtendId, infor.Number);
        slotData.Sold(_id);
        SetSlot(_id);
        UIManager.Instance.Announce.StartAnnounce("", "You got", infor.Icon, infor.Number);
    }
}
