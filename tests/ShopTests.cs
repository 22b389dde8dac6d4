/*
 * Drives the shop screens of the UI scene through taps and checks what each purchase does to the
 * saved player data. StartUI restarts the scene, either as a new player or over the PlayerPrefs
 * saved so far, and always begins with the store set not to pay. Each store test first taps buy
 * unpaid and expects nothing granted. It then sets StoreStandIn.PayNextPurchase just before the
 * one tap that should succeed. The black market tests shorten its countdowns and sleep the thread
 * past them, because those timers follow the wall clock rather than the host's run time.
 */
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
            // Deleting the prefs file gives a first start; otherwise Save writes the values the
            // test changed, so the restart reads them back.
            if (newPlayer) File.Delete(PlayerPrefs.FilePath);
            else PlayerPrefs.Save();
            PlayerPrefs.Reload();
            // The page stack is static and would keep the previous run's pages across the scene
            // load, so it is emptied before loading.
            UIManagerStatic.PageStack.Clear();
            StoreStandIn.PayNextPurchase = false;
            Example.SceneTable.Register();
            Host.Reset();
            Host.LoadSceneNow("UIScene");
            Host.Run(0.1f);
            // Tests that restart take this returned instance and read the new start's values
            // through it.
            return MonoService<GameData>.Instance;
        }

        // A tap on the button at path; the button answers after its press animation.
        static void Click(string path)
        {
            // The message names the path, so a missing or unclickable button fails here rather
            // than at a later assertion.
            Assert.True(PointerInput.Click(Host.FindPath(path)), "nothing to click at " + path);
            Host.Run(0.2f);
        }

        static bool Shown(string path)
        {
            return Host.FindPath(path).activeInHierarchy;
        }

        /// <summary>
        /// Prefix shared by the sale-pack paths on the home page.
        /// </summary>
        const string Packs = "UIManager/HomePage/_packController/";

        [Fact]
        public void ASalePackIsRefusedUnpaidAndGrantedWhenTheStorePays()
        {
            GameData data = StartUI(true);
            var ships = data.CurrentAircraftData.Ships;
            var drones = data.CurrentAircraftData.Drones;
            // Baseline count of Good chests; the paid purchase must add exactly one.
            int goodChests = data.Inventory.Treasures[(int)TreasureType.Good].num;
            // -1 is the level a new player's WhiteAngel ship and drone have here; the pack must
            // raise both to at least 1.
            Assert.Equal(-1, ships[(int)ShipType.WhiteAngel].Level);
            Assert.Equal(-1, drones[(int)DroneType.WhiteAngel].Level);

            // The big sale (the default SaleTitle) shows the Champion and Runner packs.
            Assert.False(Shown(Packs + "ChampionPack"));
            // The packs stay hidden until this button opens the sale.
            Click(Packs + "_btnShowPack");
            Assert.True(Shown(Packs + "ChampionPack"));
            Assert.True(Shown(Packs + "Runner"));
            Assert.False(Shown(Packs + "DarkPack"));
            Click(Packs + "ChampionPack/_btnClick");
            Assert.True(Shown("UIManager/PackPopup"));
            // Opening a pack's popup hides the pack list behind it.
            Assert.False(Shown(Packs + "ChampionPack"));

            // Unpaid: nothing is granted and the popup stays.
            Click("UIManager/PackPopup/_botPanel/_btnBuy");
            // Still -1 after the unpaid tap, so the refusal granted nothing.
            Assert.Equal(-1, ships[(int)ShipType.WhiteAngel].Level);
            Assert.Equal(-1, drones[(int)DroneType.WhiteAngel].Level);
            Assert.Equal(goodChests, data.Inventory.Treasures[(int)TreasureType.Good].num);
            Assert.Empty(data.PlayerInfo.BoughtIapPacks);
            Assert.True(Shown("UIManager/PackPopup"));

            // Only this one tap is paid; the same buy button is tapped again.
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
            // Any exception the host caught during the run fails the test.
            Assert.Empty(Host.Exceptions);
        }
    
        [Fact]
        public void AnItemPackShowsItsPriceAndGrantsItsItemsOnlyWhenPaid()
        {
            GameData data = StartUI(true);
            // In this pack, Packs[1] holds the gem amount and Packs[0] the amount of item 0, as
            // the paid assertions below add them.
            var pack = data.PacksItemData.Packs[0];
            int gems = data.PlayerInfo.Gem;
            int items = data.PlayerInfo.GetNumberItem(0);
            // The page is shown directly rather than through a tap, and the extra run lets it
            // settle before its texts are read.
            UIManager.Instance.GetComponentInChildren<SpecialHalloween>(true).ShowPage();
            Host.Run(0.5f);
            Assert.Equal("$5", Host.FindPath("UIManager/SpecialHalloween/_newPrice").GetComponent<UnityEngine.UI.Text>().text);
            // The count text is "x" followed by PriceShower's formatting of the gem number.
            Assert.Equal("x" + PriceShower.ShowPrice(pack.Packs[1].Number), Host.FindPath("UIManager/SpecialHalloween/Items/Item1/_txtNumber").GetComponent<UnityEngine.UI.Text>().text);

            Click("UIManager/SpecialHalloween/_buy");
            // Gems and item 0 are unchanged after the unpaid tap.
            Assert.Equal(gems, data.PlayerInfo.Gem);
            Assert.Equal(items, data.PlayerInfo.GetNumberItem(0));

            StoreStandIn.PayNextPurchase = true;
            Click("UIManager/SpecialHalloween/_buy");
            // Example: with 100 gems and Packs[1].Number 500, the paid tap leaves 600.
            Assert.Equal(gems + pack.Packs[1].Number, data.PlayerInfo.Gem);
            Assert.Equal(items + pack.Packs[0].Number, data.PlayerInfo.GetNumberItem(0));
            Assert.Empty(Host.Exceptions);
        }
    
        const string Shop = "UIManager/CoinShopPage/";
        const string Market = "UIManager/BlackMarketPage/";

        [Fact]
        public void TheCoinShopSellsCoinsForGemsAndSpendsNothingWhenShort()
        {
            GameData data = StartUI(true);
            // The page opens on the coin tab, with the gem group hidden.
            UIManager.Instance.CoinShopPage.ShowPage();
            Host.Run(0.5f);
            Assert.True(Shown(Shop + "_coinGroup"));
            Assert.False(Shown(Shop + "_gemGroup"));
            // Its tabs switch the groups.
            Click(Shop + "FuelTab");
            Assert.True(Shown(Shop + "_fuelGroup"));
            Assert.False(Shown(Shop + "_coinGroup"));
            Click(Shop + "GemTab");
            Assert.True(Shown(Shop + "_gemGroup"));
            Click(Shop + "CoinTab");
            Assert.True(Shown(Shop + "_coinGroup"));
            Assert.False(Shown(Shop + "_gemGroup"));
            var coins = Resources.Load<ShopCoinData>("Datas/ShopCoinData").Coins;
            // The coin group holds one child for each coin entry in ShopCoinData.
            Assert.Equal(coins.Count, Host.FindPath(Shop + "_coinGroup").transform.childCount);

            int gold = data.PlayerInfo.Gold, gem = data.PlayerInfo.Gem;
            // The first ItemPrefab under the coin group is taken as coins[0], which the assertions
            // below use for price and amount.
            Click(Shop + "_coinGroup/ItemPrefab/_btnBuy");
            Assert.Equal(gold + coins[0].Number, data.PlayerInfo.Gold);
            // Coins cost gems: the gold gained is coins[0].Number and the gems spent are
            // coins[0].Price.
            Assert.Equal(gem - coins[0].Price, data.PlayerInfo.Gem);
            // The announcement is closed here so that seeing it shown again below proves the
            // refused buy raised it.
            UIManager.Instance.Announce.HideToBackToPrePage();

            // Too few gems: "not enough", nothing spent; its shop button leads to the gem tab.
            data.PlayerInfo.Gem = 1;
            gold = data.PlayerInfo.Gold;
            Click(Shop + "_coinGroup/ItemPrefab/_btnBuy");
            Assert.Equal(gold, data.PlayerInfo.Gold);
            Assert.Equal(1, data.PlayerInfo.Gem);
            Assert.True(UIManager.Instance.Announce.gameObject.activeInHierarchy);
            // The announcement's shop button switches the coin shop to its gem tab.
            Click("UIManager/Announce/RewardAnnounce/ShopButton");
            Assert.True(Shown(Shop + "_gemGroup"));
            Assert.False(Shown(Shop + "_coinGroup"));

            // Gems for money: refused unpaid, granted when the store pays.
            gem = data.PlayerInfo.Gem;
            var gems = Resources.Load<ShopCoinData>("Datas/ShopCoinData").Gems;
            Click(Shop + "_gemGroup/ItemPrefab/_btnBuy");
            Assert.Equal(gem, data.PlayerInfo.Gem);
            StoreStandIn.PayNextPurchase = true;
            Click(Shop + "_gemGroup/ItemPrefab/_btnBuy");
            // Paid, the first gem item adds gems[0].Number.
            Assert.Equal(gem + gems[0].Number, data.PlayerInfo.Gem);
            Assert.Empty(Host.Exceptions);
        }

        /// <summary>
        /// Looks up the offer in a slot in two steps: the slot's saved info id, then that entry of
        /// BlackMarketData.Infors.
        /// </summary>
        static BlackMarketInfor Offer(GameData data, int slot)
        {
            return data.BlackMarketData.Infors[data.BlackMarketSlotData.GetSlotInforId(slot)];
        }

        [Fact]
        public void ABlackMarketOfferIsBoughtOnceWithItsCurrency()
        {
            GameData data = StartUI(true);
            UIManager.Instance.BlackMarketPage.ShowPage();
            Host.Run(0.5f);
            var offer = Offer(data, 0);
            // Both balances are raised so the offer is affordable whichever currency it uses.
            data.PlayerInfo.Gold = 100000;
            data.PlayerInfo.Gem = 1000;
            int gold = data.PlayerInfo.Gold, gem = data.PlayerInfo.Gem;
            Click(Market + "_slot/_btnBuy");
            // Only the offer's own currency drops by its price; the other balance must stay the
            // same.
            Assert.Equal(offer.Currency == CurrencyType.Coin ? gold - offer.Price : gold, data.PlayerInfo.Gold);
            Assert.Equal(offer.Currency == CurrencyType.Gem ? gem - offer.Price : gem, data.PlayerInfo.Gem);
            Assert.True(data.BlackMarketSlotData.GetSold(0));
            // A sold slot swaps its buy button for the sold mark.
            Assert.True(Shown(Market + "_slot/_sold"));
            Assert.False(Shown(Market + "_slot/_btnBuy"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AShortPlayerGetsNotEnoughAndTheOfferStays()
        {
            GameData data = StartUI(true);
            UIManager.Instance.BlackMarketPage.ShowPage();
            Host.Run(0.5f);
            // With both balances at 0, no offer can be paid, whatever its currency.
            data.PlayerInfo.Gold = 0;
            data.PlayerInfo.Gem = 0;
            Click(Market + "_slot/_btnBuy");
            Assert.False(data.BlackMarketSlotData.GetSold(0));
            Assert.True(UIManager.Instance.Announce.gameObject.activeInHierarchy);
            // The sum stays 0, as both balances were set to 0 above.
            Assert.Equal(0, data.PlayerInfo.Gold + data.PlayerInfo.Gem);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ALockedSlotOpensAfterItsVideos()
        {
            GameData data = StartUI(true);
            UIManager.Instance.BlackMarketPage.ShowPage();
            Host.Run(0.5f);
            // The second slot is a copy of the first, so it carries Unity's "(Clone)" suffix; it
            // is taken as slot 1.
            string slot = Market + "_slot(Clone)/";
            Assert.False(data.BlackMarketSlotData.CheckUnlock(1));
            Assert.True(Shown(slot + "_lock"));
            // The unlock button is tapped once for each video the slot's config asks for, with a
            // run after each tap for the video to finish.
            for (int i = 0; i < data.BlackMarketData.Slot[1].UnlockNum; i++)
            {
                Click(slot + "_lock/_btnUnlock");
                Host.Run(0.5f);
            }
            Assert.True(data.BlackMarketSlotData.CheckUnlock(1));
            Assert.False(Shown(slot + "_lock"));
            // Once unlocked, the lock overlay goes and the slot shows its buy button.
            Assert.True(Shown(slot + "_btnBuy"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheMarketResetsByVideoAndThenWaits()
        {
            GameData data = StartUI(true);
            // The ad-reset wait is shortened to 2 seconds so the test can sleep past it.
            MonoService<CountDownController>.Instance.CountDownResetMarketByAds.MaxTime = 2;
            UIManager.Instance.BlackMarketPage.ShowPage();
            Host.Run(0.5f);
            data.PlayerInfo.Gold = 100000;
            data.PlayerInfo.Gem = 1000;
            // Slot 0 is bought first so that the reset can be seen clearing its sold flag.
            Click(Market + "_slot/_btnBuy");
            Assert.True(data.BlackMarketSlotData.GetSold(0));

            Click(Market + "ResetPanel/_btnWatch");
            Host.Run(0.5f);
            Assert.False(data.BlackMarketSlotData.GetSold(0));
            Assert.True(Shown(Market + "_slot/_btnBuy"));
            // The next video waits for its countdown.
            Assert.False(Host.FindPath(Market + "ResetPanel/_btnWatch").GetComponent<ButtonAnimation>().interactable);
            Assert.True(Shown(Market + "ResetPanel/_txtAdsResetTime"));
            // Its end brings the button back.
            System.Threading.Thread.Sleep(2100);
            Host.Run(0.1f);
            Assert.True(Host.FindPath(Market + "ResetPanel/_btnWatch").GetComponent<ButtonAnimation>().interactable);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void EachEndOfARunningVideoCountdownLetsOneVideoResetTheMarket()
        {
            StartUI(true);
            // The ad countdown is started before the page opens, so the page sees a countdown
            // already running.
            var byAds = MonoService<CountDownController>.Instance.CountDownResetMarketByAds;
            byAds.MaxTime = 1;
            byAds.StartCountDown(true);
            UIManager.Instance.BlackMarketPage.ShowPage();
            Host.Run(0.5f);
            // Clears the captured log so that only the two passes below are counted.
            Debug.Lines.Clear();
            for (int i = 0; i < 2; i++)
            {
                // Each pass sleeps 1100 ms, past the 1 second MaxTime, then watches one video.
                System.Threading.Thread.Sleep(1100);
                Host.Run(0.1f);
                Click(Market + "ResetPanel/_btnWatch");
                Host.Run(0.5f);
            }
            // Each countdown end allows exactly one reset, so two passes give two "watched" lines
            // and no refusal line.
            Assert.Equal(2, Debug.Lines.FindAll(l => l == "Ads: reward video ResetMarket watched").Count);
            Assert.DoesNotContain("Ads: no reward video for ResetMarket", Debug.Lines);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void SavedSlotsPastTheMarketsConfigLeaveItsResetWhole()
        {
            GameData data = StartUI(true);
            var slots = data.BlackMarketSlotData;
            // Slot 0 is marked sold, then one extra slot is added to every per-slot list so the
            // lists stay the same length but run past the configured slots.
            slots.IsSold[0] = true;
            slots.IsUnlockSlot.Add(true);
            slots.SlotInforId.Add(0);
            slots.AdsWatched.Add(0);
            slots.IsSold.Add(false);
            slots.SaveData();
            // The next start's market resets, its timer not yet started.
            data = StartUI(false);
            UIManager.Instance.BlackMarketPage.ShowPage();
            Host.Run(0.5f);
            Assert.False(data.BlackMarketSlotData.GetSold(0));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheMarketResetsWhenItsTimerEnds()
        {
            GameData data = StartUI(true);
            // The market's own reset timer is cut to 1 second.
            MonoService<CountDownController>.Instance.CountDownResetMarket.MaxTime = 1;
            UIManager.Instance.BlackMarketPage.ShowPage();
            Host.Run(0.5f);
            data.PlayerInfo.Gold = 100000;
            data.PlayerInfo.Gem = 1000;
            Click(Market + "_slot/_btnBuy");
            Assert.True(data.BlackMarketSlotData.GetSold(0));
            // The countdown runs on the clock, as it goes on while the game is closed.
            System.Threading.Thread.Sleep(1100);
            Host.Run(0.1f);
            Assert.False(data.BlackMarketSlotData.GetSold(0));
            Assert.Empty(Host.Exceptions);
        }
    
        [Fact]
        public void ASpecialPackageIsRefusedUnpaidAndGrantsItsContentsWhenPaid()
        {
            // Uses the shared Scenes start rather than this class's StartUI, and steps one
            // Scenes.Frame for the page to appear.
            Scenes.StartUI(true);
            var player = MonoService<GameData>.Instance.PlayerInfo;
            var package = MonoService<GameData>.Instance.SpecialData.SpecialPackages[0];
            int gold = player.Gold, gem = player.Gem, fuel = player.Fuel;
            UIManager.Instance.CoinShopPage.ShowPage();
            Host.Step(Scenes.Frame);

            Click("UIManager/CoinShopPage/Special/_buy");
            Assert.Equal(gem, player.Gem);
            Assert.Equal(gold, player.Gold);

            StoreStandIn.PayNextPurchase = true;
            Click("UIManager/CoinShopPage/Special/_buy");
            // Paid, the first special package adds its coin, gem and fuel amounts on top of the
            // balances read before any tap.
            Assert.Equal(gold + package.Coin, player.Gold);
            Assert.Equal(gem + package.Gem, player.Gem);
            Assert.Equal(fuel + package.Fuel, player.Fuel);
            Assert.Empty(Host.Exceptions);
        }
    
        [Fact]
        public void TheBundleIsOfferedAtItsSaleAndRefusedUnpaid()
        {
            GameData data = StartUI(true);
            var bundle = data.PackData.PackInfor[0];
            int gem = data.PlayerInfo.Gem;
            UIManager.Instance.CoinShopPage.ShowPage();
            Host.Run(0.5f);
            // The bundle's price text is "$" directly followed by its configured price.
            Assert.Equal("$" + bundle.Price, Host.FindPath(Shop + "BundleChampion/_txtPrice").GetComponent<UnityEngine.UI.Text>().text);
            Click(Shop + "BundleChampion/_btnBuy");
            Assert.Equal(gem, data.PlayerInfo.Gem);
            // A refused buy leaves the bundle without its sold mark.
            Assert.False(Shown(Shop + "BundleChampion/_sold"));

            StoreStandIn.PayNextPurchase = true;
            Click(Shop + "BundleChampion/_btnBuy");
            // The paid bundle adds the amount of its first reward entry to the gems.
            Assert.Equal(gem + bundle.RewardInfors[0].Number, data.PlayerInfo.Gem);
            Assert.True(Shown(Shop + "BundleChampion/_sold"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheRegionalPackageIsRefusedUnpaidAndUnlocksItsShipsWhenPaid()
        {
            GameData data = StartUI(true);
            var package = data.SpecialData.SpeciallUSA[0];
            var ships = data.CurrentAircraftData.Ships;
            int gold = data.PlayerInfo.Gold, gem = data.PlayerInfo.Gem;
            UIManager.Instance.CoinShopPage.ShowPage();
            Host.Run(0.5f);
            // This package's price text puts a space after the "$".
            Assert.Equal("$ " + package.Price, Host.FindPath(Shop + "USAPackage/Item0/_newPrice").GetComponent<UnityEngine.UI.Text>().text);

            Click(Shop + "USAPackage/Item0/_buy");
            Assert.Equal(gold, data.PlayerInfo.Gold);
            // ships[5] is still -1, so the unpaid tap unlocked nothing.
            Assert.Equal(-1, ships[5].Level);

            StoreStandIn.PayNextPurchase = true;
            Click(Shop + "USAPackage/Item0/_buy");
            Assert.Equal(gold + package.Coin, data.PlayerInfo.Gold);
            Assert.Equal(gem + package.Gem, data.PlayerInfo.Gem);
            // ShipUnlock counts ships from one, so entry n is checked at ships[n - 1]; an unlocked
            // ship starts at level 0.
            foreach (var ship in package.ShipUnlock) Assert.Equal(0, ships[ship - 1].Level);
            Assert.Equal(0, ships[5].Level);
            // After the purchase the buy button stays on screen but cannot be pressed.
            Assert.False(Host.FindPath(Shop + "USAPackage/Item0/_buy").GetComponent<UnityEngine.UI.Button>().interactable);
            Assert.Empty(Host.Exceptions);
        }
    }
}
