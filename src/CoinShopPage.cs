using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop of coins, gems and fuel, one tab each. Its items come from Resources
/// "Datas/ShopCoinData"; each is bought the way its BuyType says. It also holds the special and
/// loyalty offers.
/// </summary>
public class CoinShopPage : PageBase
{
    public List<ShopCoinItem> LsShopCoinItem;
    [SerializeField] private CoinShopGroup _coinGroup;
    [SerializeField] private CoinShopGroup _gemGroup;
    [SerializeField] private CoinShopGroup _fuelGroup;
    [SerializeField] private SpecialItemUI[] _specialItems;
    [SerializeField] private LoyaltyPointPackage[] _loyaltyItems;

    public override void Awake()
    {
        base.Awake();
        var data = Resources.Load<ShopCoinData>("Datas/ShopCoinData");
        _coinGroup.Init(data.Coins);
        _gemGroup.Init(data.Gems);
        _fuelGroup.Init(data.Fuels);
        CoinTabClicked();
        // The special and loyalty offers, each handed its package in data order.
        var special = GameData.Instance.SpecialData;
        for (int i = 0; i < _specialItems.Length && i < special.SpecialPackages.Count; i++)
        {
            _specialItems[i].Package = special.SpecialPackages[i];
        }
        for (int i = 0; i < _loyaltyItems.Length && i < special.LoyaltyPoints.Count; i++)
        {
            _loyaltyItems[i].Package = special.LoyaltyPoints[i];
        }
    }

    public void CoinTabClicked()
    {
        ShowGroup(_coinGroup);
    }

    public void GemTabClicked()
    {
        ShowGroup(_gemGroup);
    }

    public void FuleTabClicked()
    {
        ShowGroup(_fuelGroup);
    }

    private void ShowGroup(CoinShopGroup group)
    {
        _coinGroup.gameObject.SetActive(group == _coinGroup);
        _gemGroup.gameObject.SetActive(group == _gemGroup);
        _fuelGroup.gameObject.SetActive(group == _fuelGroup);
    }
}
