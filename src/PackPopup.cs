/*
 * Shows the sale popup for one pack and grants its contents when the purchase completes. ShowPack
 * records the base product id, builds the suffixed sale key from remote config, and configures the
 * top and bottom panels. It hands the bottom panel a callback that maps the pack type to a reward
 * method. On completion, the base id is saved as bought, the reward is granted, the page closes,
 * and the home list re-checks which packs to show.
 */
using System;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class PackPopup : PageBase
{
    [SerializeField] PackTopPanel _topPanel;
    [SerializeField] PackBotPanel _botPanel;
    [SerializeField] Image _BG, _titleSale;
    [SerializeField] string _curIapKey;
    /// <summary>
    /// Maps each pack type to its reward method. Filled lazily by AddDic from ShowPack before any
    /// purchase callback can run.
    /// </summary>
    private Dictionary<PackType, Action> _dicOnCompleted;

    [System.Serializable]
    public class PackDecor
    {
        public Sprite BG, Line, ShipFrame, SaleTitle;
        public Color PriceColor;
    }

    /// <summary>
    /// Indexed by pack enum value from this class, PackBotPanel and PackTopPanel, so there must be
    /// one entry per type in enum order.
    /// </summary>
    public List<PackDecor> PackDecors = new List<PackDecor>();

    private void AddDic()
    {
        if (_dicOnCompleted == null || _dicOnCompleted.Count == 0)
        {
            _dicOnCompleted = new Dictionary<PackType, Action>();
            _dicOnCompleted.Add(PackType.DarkPack, CompleteBuyDark);
            _dicOnCompleted.Add(PackType.JusticePack, CompleteBuyJustice);
            _dicOnCompleted.Add(PackType.ChampionPack, CompletedBuyChampion);
            _dicOnCompleted.Add(PackType.Runner, CompletedBuyRunner);
        }
    }

    //giving players their bonus
    #region complete
    private void CompleteBuyDark()
    {
        // Dark and Justice grant a ship plus the gold bonus from pack data.
        MonoService<GameData>.Instance.CurrentAircraftData.BuyShip((int)ShipType.DarkShadow, true);
        MonoService<GameData>.Instance.PlayerInfo.AddGold(MonoService<GameData>.Instance.PackData.DarkPack.CoinBonus);
    }

    private void CompleteBuyJustice()
    {
        MonoService<GameData>.Instance.CurrentAircraftData.BuyShip((int)ShipType.WhiteJustice, true);
        MonoService<GameData>.Instance.PlayerInfo.AddGold(MonoService<GameData>.Instance.PackData.JusticePack.CoinBonus);
    }

    private void CompletedBuyChampion()
    {
        // Champion and Runner grant a ship, a drone and one treasure, then save the inventory.
        MonoService<GameData>.Instance.CurrentAircraftData.BuyShip((int)ShipType.WhiteAngel, true);
        MonoService<GameData>.Instance.CurrentAircraftData.BuyDrone((int)DroneType.WhiteAngel);
        MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Good, 1);
        MonoService<GameData>.Instance.Inventory.SaveData();
    }

    private void CompletedBuyRunner()
    {
        MonoService<GameData>.Instance.CurrentAircraftData.BuyShip((int)ShipType.GreyFox, true);
        MonoService<GameData>.Instance.CurrentAircraftData.BuyDrone((int)DroneType.Runner);
        MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Normal, 1);
        MonoService<GameData>.Instance.Inventory.SaveData();
    }
    #endregion

    //save complete buy pack
    private void OnCompletedPurchase(Action completedBuy)
    {
        //add to check pack bought
        MonoService<GameData>.Instance.PlayerInfo.AddBoughtIapPack(_curIapKey);

        // The reward runs before the page closes and before the home list refresh, so the refresh
        // sees the updated bought list.
        completedBuy.Invoke();
        HideToBackToPrePage();
        UIManager.Instance.HomePage.CheckShowSale();
    }

    public void ShowPack(PackType type)
    {
        _curIapKey = MonoService<GameData>.Instance.PackData.ShipSalePacks[(int)type].IAP;
        string iapKey = string.Empty;
        ShowPage();
        // The lambda below resolves _dicOnCompleted[type] only at purchase time, but AddDic has
        // already filled it here.
        AddDic();

        _topPanel.SetTop(type);

        // Champion and Runner use one sale suffix, and every other type uses the other suffix.
        // PackBotPanel applies the same split for its price text.
        if (type == PackType.ChampionPack || type == PackType.Runner)
            iapKey = _curIapKey + RemoteConfigExtra.SaleChampionRunner;
        else
            iapKey = _curIapKey + RemoteConfigExtra.SaleDarkJustice;

        //set bot pack
        _botPanel.SetBot(type, iapKey, () => OnCompletedPurchase(_dicOnCompleted[type]));
        _BG.sprite = PackDecors[(int)type].BG;
        SetSaleTitle(type);
    }

    private void SetSaleTitle(PackType type)
    {
        ShipSalePack shipSalePack = MonoService<GameData>.Instance.PackData.ShipSalePacks[(int)type];
        // A sale title that matches none of the cases leaves the previous sprite in place, and it
        // is still resized.
        switch ((PackTitle)RemoteConfigExtra.SaleTitle)
        {
            case PackTitle.BigSale:
                _titleSale.sprite = shipSalePack.BigSaleIcon;
                break;
            case PackTitle.SuperSale:
                _titleSale.sprite = shipSalePack.SuperSaleIcon;
                break;
            case PackTitle.SpecialSale:
                _titleSale.sprite = shipSalePack.SpecialSaleIcon;
                break;
        }
        _titleSale.SetNativeSize();
    }
}
