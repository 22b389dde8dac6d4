/*
 * Fills the lower part of the sale popup: the title art, the old and sale prices, and the buy
 * button for one pack. PackPopup.ShowPack calls SetBot with the suffixed store key and a
 * completion callback. The button then forwards that key and callback to the store purchase.
 */
using System;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class PackBotPanel : MonoBehaviour
{
    [SerializeField] Image _title;
    [SerializeField] Text _txtOldPrice, _txtPrice;
    [SerializeField] ButtonAnimation _btnBuy;

    public void SetBot(PackType type, string iapKey, Action onBuyCompleted)
    {
        // Both lookups index by the pack enum value, so PackDecors and ShipSalePacks need one
        // entry per pack type, in enum order.
        PackPopup.PackDecor decor = UIManager.Instance.PackPopup.PackDecors[(int)type];
        ShipSalePack shipSalePack = MonoService<GameData>.Instance.PackData.ShipSalePacks[(int)type];

        _title.sprite = decor.SaleTitle;
        _title.SetNativeSize();
        _txtPrice.color = decor.PriceColor;

        //set price
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // The old price uses the base product id. The sale price appends the same
            // remote-config suffix that PackPopup.ShowPack appends, so the price shown matches the
            // product that gets bought.
            _txtOldPrice.text = MonoService<UnityIap>.Instance.GetLocalPrice(shipSalePack.IAP, 0, "$").localizedPriceString;
            if (type == PackType.ChampionPack || type == PackType.Runner)
                _txtPrice.text = MonoService<UnityIap>.Instance.GetLocalPrice(shipSalePack.IAP + RemoteConfigExtra.SaleChampionRunner, 0, "$").localizedPriceString;
            else
                _txtPrice.text = MonoService<UnityIap>.Instance.GetLocalPrice(shipSalePack.IAP + RemoteConfigExtra.SaleDarkJustice, 0, "$").localizedPriceString;
        }
        else
        {
            // With no network reachability, the store is not queried and both labels get fixed
            // text.
            _txtPrice.text = "$ 0.01";
            _txtOldPrice.text = "$ 0.01";
        }

        // SetBot runs on every ShowPack, so earlier handlers are cleared first. Otherwise one
        // click would also buy packs opened before.
        _btnBuy.onClick.RemoveAllListeners();
        _btnBuy.onClick.AddListener(() => OnBuyClick(iapKey, onBuyCompleted));
    }

    private void OnBuyClick(string key, Action onCompleted)
    {
        MonoService<UnityIap>.Instance.Buy(key, onCompleted);
    }
}
