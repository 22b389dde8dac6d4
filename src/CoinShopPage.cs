using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop of coins, gems and fuel, one tab each. Its items come from Resources
/// "Datas/ShopCoinData"; each is bought the way its BuyType says.
/// </summary>
public class CoinShopPage : PageBase
{
    public List<ShopCoinItem> LsShopCoinItem;
    [SerializeField] private CoinShopGroup _coinGroup;
    [SerializeField] private CoinShopGroup _gemGroup;
    [SerializeField] private CoinShopGroup _fuelGroup;

    public override void Awake()
    {
        base.Awake();
        var data = Resources.Load<ShopCoinData>("Datas/ShopCoinData");
        _coinGroup.Init(data.Coins);
        _gemGroup.Init(data.Gems);
        _fuelGroup.Init(data.Fuels);
        CoinTabClicked();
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
