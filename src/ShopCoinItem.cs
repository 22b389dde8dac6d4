/*
 * Shows one coin shop offer and buys it. Setting Infor fills the icon, amount and price at once;
 * Buy pays by store purchase, gems or gold, and Earn grants the reward and shows the notice.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item of the coin shop; its button buys it.
/// </summary>
public class ShopCoinItem : MonoBehaviour
{
    public int Id;
    [SerializeField] private Image _icon;
    [SerializeField] private Text _txtNumber;
    [SerializeField] private Text _txtPrice;
    [SerializeField] private ButtonAnimation _btnBuy;
    private ShopCoinInfor _infor;

    public ShopCoinInfor Infor
    {
        get { return _infor; }
        set
        {
            _infor = value;
            _icon.sprite = value.Icon;
            _txtNumber.text = PriceShower.ShowPrice(value.Number);
            // Store offers show the price UnityIap gives for IapKey, passing IapPrice and "$";
            // other offers show the amount and the buy type's name.
            _txtPrice.text = value.BuyType == ShopCoinBuyType.Iap
                ? MonoService<UnityIap>.Instance.GetLocalPrice(value.IapKey, (decimal)value.IapPrice, "$").localizedPriceString
                : PriceShower.ShowPrice(value.Price) + " " + value.BuyType;
        }
    }

    private void Start()
    {
        _btnBuy.onClick.AddListener(Buy);
    }

    public void Buy()
    {
        var player = MonoService<GameData>.Instance.PlayerInfo;
        switch (_infor.BuyType)
        {
            case ShopCoinBuyType.Iap:
                // A store purchase earns only in its callback, tagged IAP so the rank's purchase
                // bonus applies; gem and coin purchases earn with no area and so get no perk.
                MonoService<UnityIap>.Instance.Buy(_infor.IapKey, () => Earn(ChangeCurrencyArea.IAP));
                break;
            case ShopCoinBuyType.Gem:
                if (player.UseGem(_infor.Price)) Earn();
                else UIManager.Instance.Announce.StartAnnounce("Not enough " + ShopCoinBuyType.Gem, TypeReward.Gem);
                break;
            case ShopCoinBuyType.Coin:
                if (player.UseGold(_infor.Price)) Earn();
                else UIManager.Instance.Announce.StartAnnounce("Not enough " + ShopCoinBuyType.Coin, TypeReward.Coin);
                break;
        }
    }

    private void Earn(ChangeCurrencyArea area = ChangeCurrencyArea.None)
    {
        // Type converts to AllRewardType by numeric value, with no extendId.
        MonoService<GameData>.Instance.PlayerInfo.GetAllRewardType((AllRewardType)(int)_infor.Type, -1, _infor.Number, area);
        UIManager.Instance.Announce.StartAnnounce("", "You got", _infor.Icon, _infor.Number);
    }
}
