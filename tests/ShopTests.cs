using System.IO;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        // The program's start on the UI scene (a new player, or over the saved PlayerPrefs),
        // with the store answered.
        static GameData StartUI(bool newPlayer)
        {
            if (newPlayer) File.Delete(PlayerPrefs.FilePath);
            else PlayerPrefs.Save();
            PlayerPrefs.Reload();
            UIManagerStatic.PageStack.Clear();
            StoreStandIn.PayNextPurchase = false;
            Example.SceneTable.Register();
            Host.Reset();
            Host.LoadSceneNow("UIScene");
            Host.Run(0.1f);
            return MonoService<GameData>.Instance;
        }

        // A tap on the button at path; the button answers after its press animation.
        static void Click(string path)
        {
            Assert.True(PointerInput.Click(Host.FindPath(path)), "nothing to click at " + path);
            Host.Run(0.2f);
        }

        static bool Shown(string path)
        {
            return Host.FindPath(path).activeInHierarchy;
        }

        const string Packs = "UIManager/HomePage/_packController/";

        [Fact]
        public void ASalePackIsRefusedUnpaidAndGrantedWhenTheStorePays()
        {
            GameData data = StartUI(true);
            var ships = data.CurrentAircraftData.Ships;
            var drones = data.CurrentAircraftData.Drones;
            int goodChests = data.Inventory.Treasures[(int)TreasureType.Good].num;
            Assert.Equal(-1, ships[(int)ShipType.WhiteAngel].Level);
            Assert.Equal(-1, drones[(int)DroneType.WhiteAngel].Level);

            // The big sale (the default SaleTitle) shows the Champion and Runner packs.
            Assert.False(Shown(Packs + "ChampionPack"));
            Click(Packs + "_btnShowPack");
            Assert.True(Shown(Packs + "ChampionPack"));
            Assert.True(Shown(Packs + "Runner"));
            Assert.False(Shown(Packs + "DarkPack"));
            Click(Packs + "ChampionPack/_btnClick");
            Assert.True(Shown("UIManager/PackPopup"));
            Assert.False(Shown(Packs + "ChampionPack"));

            // Unpaid: nothing is granted and the popup stays.
            Click("UIManager/PackPopup/_botPanel/_btnBuy");
            Assert.Equal(-1, ships[(int)ShipType.WhiteAngel].Level);
            Assert.Equal(-1, drones[(int)DroneType.WhiteAngel].Level);
            Assert.Equal(goodChests, data.Inventory.Treasures[(int)TreasureType.Good].num);
            Assert.Empty(data.PlayerInfo.BoughtIapPacks);
            Assert.True(Shown("UIManager/PackPopup"));

            StoreStandIn.PayNextPurchase = true;
            Click("UIManager/PackPopup/_botPanel/_btnBuy");
            Assert.True(ships[(int)ShipType.WhiteAngel].Level >= 1);
            Assert.True(drones[(int)DroneType.WhiteAngel].Level >= 1);
            Assert.Equal(goodChests + 1, data.Inventory.Treasures[(int)TreasureType.Good].num);
            Assert.False(Shown("UIManager/PackPopup"));

            // A bought pack is not offered again, after a restart too.
            data = StartUI(false);
            Assert.True(data.CurrentAircraftData.Ships[(int)ShipType.WhiteAngel].Level >= 1);
            Click(Packs + "_btnShowPack");
            Assert.False(Shown(Packs + "ChampionPack"));
            Assert.True(Shown(Packs + "Runner"));
            Assert.Empty(Host.Exceptions);
        }
    
        [Fact]
        public void AnItemPackShowsItsPriceAndGrantsItsItemsOnlyWhenPaid()
        {
            GameData data = StartUI(true);
            var pack = data.PacksItemData.Packs[0];
            int gems = data.PlayerInfo.Gem;
            int items = data.PlayerInfo.GetNumberItem(0);
            UIManager.Instance.GetComponentInChildren<SpecialHalloween>(true).ShowPage();
            Host.Run(0.5f);
            Assert.Equal("$5", Host.FindPath("UIManager/SpecialHalloween/_newPrice").GetComponent<UnityEngine.UI.Text>().text);

            Click("UIManager/SpecialHalloween/_buy");
            Assert.Equal(gems, data.PlayerInfo.Gem);
            Assert.Equal(items, data.PlayerInfo.GetNumberItem(0));
            Assert.False(data.IsRemoveAds());

            StoreStandIn.PayNextPurchase = true;
            Click("UIManager/SpecialHalloween/_buy");
            Assert.Equal(gems + pack.Packs[1].Number, data.PlayerInfo.Gem);
            Assert.Equal(items + pack.Packs[0].Number, data.PlayerInfo.GetNumberItem(0));
            Assert.True(data.IsRemoveAds());
            Assert.Empty(Host.Exceptions);
        }
    }
}
