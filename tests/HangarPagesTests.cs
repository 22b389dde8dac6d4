/*
 * Exercises the hangar through the UI scene by tapping objects found by path. Tap asserts that
 * each click hit something and runs 0.2 s. TapRow does the same for the n-th ItemShow of the main
 * list. OpenEquipment shows the equipment page and switches to a tab. Most tests start a fresh
 * save, then set GameData values or table entries directly to build the case. They check both the
 * shown text and the stored values, often after StartUI(false) reads the save back. The trial test
 * swaps level 1 in LevelService and removes its entry again when it ends.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The hangar's equipment page, its evolve and card upgrade panels and the ship shop, through the
    /// UI scene as the table builds it.
    /// </summary>
    public class HangarPagesTests
    {
        /// <summary>
        /// Prefix that every equipment page object path is appended to.
        /// </summary>
        const string Page = "UIManager/EquipmentPage/";

        static GameData Data
        {
            get { return MonoService<GameData>.Instance; }
        }

        static void Tap(string path)
        {
            // The path is the assertion message, so a tap that hits nothing names its object.
            Assert.True(PointerInput.Click(Host.FindPath(path)), path);
            Host.Run(0.2f);
        }

        static void TapRow(int index)
        {
            // The index counts ItemShow components under the scroll in hierarchy order, which is
            // the order the rows appear in.
            var rows = Host.FindPath(Page + "MainContent/ScrollBase/_mainScroll").GetComponentsInChildren<ItemShow>();
            Assert.True(PointerInput.Click(rows[index].gameObject));
            Host.Run(0.2f);
        }

        static EquipmentPage OpenEquipment(string tab)
        {
            UIManager.Instance.EquipmentPage.ShowPage();
            // Half a second for the page to open before its tab is tapped.
            Host.Run(0.5f);
            Tap(Page + tab);
            return UIManager.Instance.EquipmentPage;
        }

        static string TextAt(string path)
        {
            return Host.FindPath(path).GetComponent<Text>().text;
        }

        [Fact]
        public void EquippedDroneIsSavedAndShownAfterARestart()
        {
            Scenes.StartUI(true);
            // Owns drone 1, so its row can be equipped. Tapping row 1 and then the equip button
            // sets IndexDrone to 1.
            Data.CurrentAircraftData.BuyDrone(1);
            OpenEquipment("_droneTab");
            TapRow(1);
            Tap(Page + "_btaEquipItem");
            Assert.Equal(1, Data.PlayerInfo.IndexDrone);

            // A restart over the save keeps drone 1 equipped, and its row shows the _tick marker.
            Scenes.StartUI(false);
            Assert.Equal(1, Data.PlayerInfo.IndexDrone);
            OpenEquipment("_droneTab");
            var row = Host.FindPath(Page + "MainContent/ScrollBase/_mainScroll").GetComponentsInChildren<ItemShow>()[1];
            Assert.True(row.transform.Find("_tick").gameObject.activeSelf);

            // Tapped again it is unequipped: the home page shows no drone, after a restart too.
            TapRow(1);
            Tap(Page + "_btaEquipItem");
            // -1 means no drone is equipped, and that value survives the restart below.
            Assert.Equal(-1, Data.PlayerInfo.IndexDrone);
            Scenes.StartUI(false);
            Assert.Equal(-1, Data.PlayerInfo.IndexDrone);
            // The home page hides its drone slot when no drone is equipped.
            Assert.False(Host.FindPath("UIManager/HomePage/MainPanel/_drone").activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ShipUpgradeWithCoinsSpendsThemAndRaisesTheLevel()
        {
            Scenes.StartUI(true);
            Data.PlayerInfo.Gold = 5000;
            // A Silver player pays the price shown.
            Data.PlayerInfo.CurrentLp = Data.RankData.Infos[1].Lp;
            OpenEquipment("_shipTab");
            TapRow(0);
            // The cost is read from Levels at the current level: a ship at level 1 pays
            // Levels[1].Coin to reach 2. From 5000 gold, 5000 minus that cost remains.
            int cost = Data.ShipsUpgradeData.Ships[0].Levels[1].Coin;
            Assert.Equal(PriceShower.ShowPrice(cost, true), TextAt(Page + "RightPanel/_btaCoinUpgrade/Text"));
            Tap(Page + "RightPanel/_btaCoinUpgrade");
            Assert.Equal(2, Data.CurrentAircraftData.Ships[0].Level);
            Assert.Equal(5000 - cost, Data.PlayerInfo.Gold);
        }

        [Fact]
        public void AShipUnlockedByVideoStartsAtItsOwnPowerAndItsFirstUpgradeRaisesIt()
        {
            Scenes.StartUI(true);
            // The Hornet's last video: it starts at level 0 as the ship shop's video starts it,
            // counted toward "Own 2 aircraft".
            Data.CurrentAircraftData.Ships[1].VideoSeen = 2;
            OpenEquipment("_shipTab");
            TapRow(1);
            Tap(Page + "RightPanel/_btaVideoUpgrade");
            Assert.Equal(0, Data.CurrentAircraftData.Ships[1].Level);
            // The ship count achievement reaches 2: the starting ship plus this one.
            Assert.Equal(2, QuestController.Instance.AchievementProgress.Find(a => a.Type == QuestType.CountShip).Num);
            ShipUpgradeData hornet = Data.ShipsUpgradeData.Ships[1];
            const string power = Page + "LeftPanel/AircraftShow/_combatPower";
            // At level 0 the shown power is the ship's base CombatPower, not a Levels entry.
            Assert.Equal(hornet.CombatPower.ToString(), TextAt(power));
            // Equipped, it is not weaker than itself; the player's power counts its own.
            Tap(Page + "_btaEquipItem");
            // Once equipped, its power is drawn in white, not in the colour for a weaker ship.
            Assert.Equal(Color.white, Host.FindPath(power).GetComponent<Text>().color);
            // The player's power adds the ship's base power to drone 0's level 0 power.
            Assert.Equal(hornet.CombatPower + Data.DronesUpgradeData.Drones[0].Levels[0].CombatPower, Data.GetPlayerCp());
            // Gold is exactly Levels[0].Coin, so the upgrade from level 0 can be paid. Afterwards
            // the shown power is Levels[0].CombatPower.
            Data.PlayerInfo.Gold = hornet.Levels[0].Coin;
            Tap(Page + "RightPanel/_btaCoinUpgrade");
            Assert.Equal(hornet.Levels[0].CombatPower.ToString(), TextAt(power));
            Assert.True(hornet.Levels[0].CombatPower > hornet.CombatPower);
        }

        [Fact]
        public void UpgradeIsRefusedWhenShortOfCoinsOrAtTheLastLevel()
        {
            Scenes.StartUI(true);
            // 10 gold is too little. The level and gold stay as they were, and the announcement
            // opens.
            Data.PlayerInfo.Gold = 10;
            OpenEquipment("_shipTab");
            TapRow(0);
            Tap(Page + "RightPanel/_btaCoinUpgrade");
            Assert.Equal(1, Data.CurrentAircraftData.Ships[0].Level);
            Assert.Equal(10, Data.PlayerInfo.Gold);
            Assert.True(UIManager.Instance.Announce.gameObject.activeSelf);

            Data.PlayerInfo.Gold = 100000;
            // Levels.Count is the last level. LoadDataCardFromInventory redraws the right panel
            // with the coin button hidden and the max label shown.
            Data.CurrentAircraftData.Ships[0].Level = Data.ShipsUpgradeData.Ships[0].Levels.Count;
            UIManager.Instance.EquipmentPage.LoadDataCardFromInventory();
            Assert.False(Host.FindPath(Page + "RightPanel/_btaCoinUpgrade").activeSelf);
            Assert.True(Host.FindPath(Page + "RightPanel/TxtMax").activeSelf);
            // Upgrade refuses at the last level, and the 100000 gold is left untouched.
            Assert.False(Data.Upgrade(EquipmentType.Ship, 0, true));
            Assert.Equal(100000, Data.PlayerInfo.Gold);
        }

        [Fact]
        public void EvolveSpendsGemsAndPartsAndRaisesTheRank()
        {
            Scenes.StartUI(true);
            AircraftEvolveData evolve = Data.ShipsUpgradeData.Ships[0].EvolveDatas[0];
            // Puts the ship at evolve 0's level cap with one part and 7 gems beyond what is
            // needed. After the evolve, 1 part and 7 gems remain.
            Data.CurrentAircraftData.Ships[0].Level = evolve.MaxLvl;
            Data.CurrentAircraftData.Ships[0].EvolveItemNum = evolve.ItemNum + 1;
            Data.PlayerInfo.Gem = evolve.GemNum + 7;
            OpenEquipment("_shipTab");
            TapRow(0);
            Tap(Page + "RightPanel/_btaAircraftEvolve");
            // Its rows: the next level cap and the star (no other effect), and the previews.
            const string rows = Page + "AircraftEvolvePopup/EvolveInforPanel/_evolveInforGroup/";
            // The level cap row shows the next evolve's MaxLvl, and the effect row stays hidden
            // because this evolve has no effect.
            Assert.Equal(Data.ShipsUpgradeData.Ships[0].EvolveDatas[1].MaxLvl.ToString(), TextAt(rows + "MaxLvl/_txtLvl"));
            Assert.NotNull(Host.FindPath(rows + "Star/_icon").GetComponent<Image>().sprite);
            Assert.False(Host.FindPath(rows + "Effect").activeSelf);
            // The preview shows the next rank's icon, Icons[1].
            Assert.Same(Data.ShipsUpgradeData.Ships[0].Icons[1],
                Host.FindPath(Page + "AircraftEvolvePopup/EvolveInforPanel/Next/_aircraftIcon").GetComponent<Image>().sprite);
            Tap(Page + "AircraftEvolvePopup/EvolveInforPanel/_btnEvolve");
            Assert.Equal(7, Data.PlayerInfo.Gem);
            Assert.Equal(1, Data.CurrentAircraftData.Ships[0].EvolveItemNum);
            // Rank 2 is only checked after five seconds of running, not right after the evolve
            // tap. The completed button then closes the popup.
            Host.Run(5f);
            Assert.Equal(2, Data.CurrentAircraftData.Ships[0].Rank);
            Tap(Page + "AircraftEvolvePopup/EvolvingPanel/_btnCompleted");
            Assert.False(Host.FindPath(Page + "AircraftEvolvePopup").activeSelf);
        }

        [Fact]
        public void AnEvolveEffectShowsItsOwnIconWhenItsRowComesBack()
        {
            Scenes.StartUI(true);
            AircraftEvolveData evolve = Data.ShipsUpgradeData.Ships[0].EvolveDatas[0];
            Data.CurrentAircraftData.Ships[0].Level = evolve.MaxLvl;
            OpenEquipment("_shipTab");
            TapRow(0);
            Tap(Page + "RightPanel/_btaAircraftEvolve");
            const string effect = Page + "AircraftEvolvePopup/EvolveInforPanel/_evolveInforGroup/Effect";
            Assert.False(Host.FindPath(effect).activeSelf);
            // The evolve gains a fire rate effect; its row shows again, with that effect's icon.
            evolve.EvolveInfor.Add(new EvolveInfor { Type = EvolveInforType.UpFireRate });
            Host.FindPath(Page + "AircraftEvolvePopup").SetActive(false);
            Tap(Page + "RightPanel/_btaAircraftEvolve");
            Assert.True(Host.FindPath(effect).activeSelf);
            // The effect row takes its icon from InforIcon, indexed by the effect type.
            Assert.Same(UIManager.Instance.EquipmentPage.AircraftEvolvePopup.EvolveInforPanel.InforIcon[(int)EvolveInforType.UpFireRate],
                Host.FindPath(effect + "/_icon").GetComponent<Image>().sprite);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheHangarOpensOnADroneThatAVideoUnlocks()
        {
            Scenes.StartUI(true);
            // No drone equipped, and the first one is not owned and unlocks by video.
            Data.PlayerInfo.IndexDrone = -1;
            Data.CurrentAircraftData.Drones[0].Level = -1;
            Data.DronesUpgradeData.Drones[0].VideoCount = 2;
            // With the drone tab as the last one used, no drone equipped, and drone 0 unowned but
            // unlockable by video.
            EquipmentPage.LastTypeEquipmentPage = EquipmentType.Drone;
            // Back from a trial run, the menu is made again and opens on the hangar.
            UIManager.ActionLoadPage = () => UIManager.Instance.ShowEquipmentPage();
            Host.LoadSceneNow("UIScene");
            Host.Run(0.5f);
            // Opening on that drone shows its video unlock button.
            Assert.True(Host.FindPath(Page + "RightPanel/_btaVideoUpgrade").activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheShipShopOpensWhenTheEquippedShipIsNotListed()
        {
            Scenes.StartUI(true);
            // The equipped Falcon is for another region's players; the menu is made again.
            Data.ShipsUpgradeData.Ships[0].Region = Region.USA;
            Host.LoadSceneNow("UIScene");
            // One frame after the load so the new UIManager exists before its shop is shown.
            Host.Step(Scenes.Frame);
            UIManager.Instance.ShopPage.ShowPage();
            Host.Run(0.5f);
            // The shop opens without exceptions and selects index 0.
            Assert.Equal(0, UIManager.Instance.ShopPage.AircraftSelectedIndex);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void CardUpgradeFeedsTheIngredientsAndSpendsGold()
        {
            Scenes.StartUI(true);
            // Leaves one card of type 0 and two of type 1. The list is sorted by type, so row 0 is
            // the type 0 card.
            Data.Inventory.Cards.Clear();
            Data.Inventory.AddCard(new PlayerCard(0));
            Data.Inventory.AddCard(new PlayerCard(1));
            Data.Inventory.AddCard(new PlayerCard(1));
            Data.PlayerInfo.Gold = 1000;
            EquipmentPage page = OpenEquipment("_cardTab");
            // Sorted by type: the Shield card first.
            TapRow(0);
            // MainItemSelect holds the selected row as a CardInfo, whose Name is the card type.
            Assert.Equal(CardType.Shield, ((CardInfo)page.MainItemSelect).Name);
            Tap(Page + "RightPanel/_btaCardUpgrade");
            // In the upgrade list, rows 0 and 1 are the two type 1 cards fed as ingredients. The
            // shown cost is twice one ingredient's GoldCost.
            TapRow(0);
            TapRow(1);
            CardUpgradeNeeded feed = Data.CardData.GetIngredient(1, 0);
            Assert.Equal(PriceShower.ShowPrice(2 * feed.GoldCost, true), TextAt(Page + "UpgradePanel/Cost"));
            Tap(Page + "UpgradePanel/_btaUpgradeCard");
            // Three seconds for the upgrade to finish before the gold is checked.
            Host.Run(3f);
            Assert.Equal(1000 - 2 * feed.GoldCost, Data.PlayerInfo.Gold);
            // Back returns to the list with the card's details.
            Tap(Page + "_btaBackPage");
            Assert.True(Host.FindPath(Page + "RightPanel").activeSelf);
            Assert.Equal("UPGRADE", TextAt(Page + "RightPanel/_btaCardUpgrade/Text"));
            // The card's text with its value at its new level.
            Assert.Equal(string.Format(Data.CardData.Cards[0].Description, Data.CardData.Cards[0].GetEffect(1, true)[0]),
                TextAt(Page + "LeftPanel/CardShow/_info"));
            Assert.Empty(Host.Exceptions);

            Scenes.StartUI(false);
            // The fed cards are used up, leaving one card at level 1 whose Numeral matches the
            // level 1 effect.
            Assert.Single(Data.Inventory.Cards);
            Assert.Equal(1, Data.Inventory.Cards[0].Level);
            Assert.Equal(Data.CardData.Cards[0].GetEffect(1, true), Data.Inventory.Cards[0].Numeral);
        }

        [Fact]
        public void ACardLevelsToItsLastLevel()
        {
            Scenes.StartUI(true);
            Data.Inventory.Cards.Clear();
            var card = new PlayerCard(0);
            CardUpgrade upgrade = Data.CardData.GetDataCardUpgrade(0);
            card.Level = 8;
            // Puts the card one ingredient short of level 9. For example, 500 exp needed and an
            // ExpGet of 50 start it at 450, so one feed makes 500.
            card.CurrentExp = upgrade.GetExpNeeded(9) - Data.CardData.GetIngredient(1, 0).ExpGet;
            Data.Inventory.AddCard(card);
            Data.Inventory.AddCard(new PlayerCard(1));
            Data.PlayerInfo.Gold = 1000;
            OpenEquipment("_cardTab");
            TapRow(0);
            // Level 8 is shown as "Lvl 9/10": the label is one above the stored level.
            Assert.Equal("Lvl 9/10", TextAt(Page + "RightPanel/LevelGroup/Level"));
            Tap(Page + "RightPanel/_btaCardUpgrade");
            TapRow(0);
            Tap(Page + "UpgradePanel/_btaUpgradeCard");
            Host.Run(3f);
            // Stored level 9 is the last one. Back on the list, the upgrade button reads MAX.
            Assert.Equal(9, Data.Inventory.Cards[0].Level);
            Assert.Equal(Data.CardData.Cards[0].GetEffect(9, true), Data.Inventory.Cards[0].Numeral);
            Tap(Page + "_btaBackPage");
            Assert.Equal("MAX", TextAt(Page + "RightPanel/_btaCardUpgrade/Text"));
        }

        [Fact]
        public void ATrialOfAShipNotOwnedPlaysLevelOneAndReturnsToTheEquipmentPage()
        {
            Scenes.StartUI(true);
            // Level 1 is the campaign tests' short level, won by waiting.
            var level = ScriptableObject.CreateInstance<LevelData>();
            JsonUtility.FromJsonOverwrite(CampaignTests.ShortLevel, level);
            // Swaps level 1 for the short level. Its entry is removed when the test ends.
            Service<LevelService>.Instance.LevelData[0] = level;
            int gold = Data.PlayerInfo.Gold, fuel = Data.PlayerInfo.Fuel;
            OpenEquipment("_shipTab");
            TapRow(1);
            // A ship not owned shows no power.
            Assert.False(Host.FindPath(Page + "RightPanel/_cpGroup/_txtCurCp").activeInHierarchy);
            Tap(Page + "_btaTryShip");
            Host.Run(1f);
            Assert.Equal("InGameScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // The trial spawns the tried ship's object, Player2, under the player container.
            Assert.NotNull(Host.FindPath("PlayerController/_playerContainer/Player2"));
            // Fifteen seconds for the short level to end and return to the menu.
            Host.Run(15f);
            Assert.Equal("UIScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.True(UIManager.Instance.EquipmentPage.gameObject.activeInHierarchy);
            // The trial leaves progress, gold and fuel unchanged, and ship 1 stays unowned at -1.
            Assert.Equal(0, Data.PlayerInfo.CurrentLevel);
            Assert.Equal(gold, Data.PlayerInfo.Gold);
            Assert.Equal(fuel, Data.PlayerInfo.Fuel);
            Assert.Equal(-1, Data.CurrentAircraftData.Ships[1].Level);

            // The next run from the level map is a real one: its win counts.
            Service<LevelService>.Instance.LevelData[0] = level;
            UIManager.Instance.EquipmentPage.HideToBackToPrePage();
            UIManager.Instance.SelectLevelPage.ShowPage();
            Host.Run(1f);
            // Level 1 on the map leads to the start page, whose play button begins a real run.
            Tap("UIManager/SelectLevelPage/_group/Level 1");
            Host.Run(1.5f);
            Tap("UIManager/StartPage/ItemPage/_btnPlay");
            Host.Run(13f);
            Assert.True(Host.FindPath("UIManager/PopupPage/_winPopup").activeInHierarchy);
            // The real win raises CurrentLevel from 0 to 1.
            Assert.Equal(1, Data.PlayerInfo.CurrentLevel);
            Assert.Empty(Host.Exceptions);
            // Removes the override so later tests get the table's level.
            Service<LevelService>.Instance.LevelData.Remove(0);
        }

        [Fact]
        public void ALostTrialReturnsToTheEquipmentPage()
        {
            Scenes.StartUI(true);
            OpenEquipment("_shipTab");
            TapRow(1);
            // Cleared so the log check below sees only this trial's lines.
            Debug.Lines.Clear();
            Tap(Page + "_btaTryShip");
            // Twenty seconds for the trial ship to be lost and the over popup to show.
            Host.Run(20f);
            Assert.True(PointerInput.Click(Host.FindPath("UIManager/PopupPage/_overPopup/_btnQuit")));
            Host.Run(1f);
            Assert.Equal("UIScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.True(UIManager.Instance.EquipmentPage.gameObject.activeInHierarchy);
            // No fight saved for the player's own ship and drone, and no level lost in the log.
            PlayerPrefs.Reload();
            var saved = new AircraftData();
            saved.LoadShips();
            saved.LoadDrone();
            Assert.Equal(0, saved.Ships[0].Fight);
            Assert.Equal(0, saved.Drones[0].Fight);
            // No lose analytics line was logged for the trial.
            Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Analytics: Normal {Lose"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AShipUnlockedByLevelCountsAndShowsItsLevel()
        {
            Scenes.StartUI(true);
            // Level 3 on the map unlocks ship 1 when the level map page opens.
            Data.PlayerInfo.CurrentLevel = 3;
            UIManager.Instance.SelectLevelPage.ShowPage();
            Host.Run(1f);
            // Hornet unlocks at level 3: "Own 2 aircraft" counts it.
            Assert.True(Data.CurrentAircraftData.Ships[1].Level >= 0);
            var quests = QuestController.Instance;
            Assert.Equal(2, quests.AchievementProgress.Find(a => a.Type == QuestType.CountShip).Num);

            // The strongest aircraft shows the ship's level as the hangar and the profile's ship show it.
            var ship = Data.GetStrongestAircraft();
            // The strongest aircraft is looked up by name to find its index in the ship list.
            int index = Data.ShipsUpgradeData.GetIndex(ship.Name);
            UIManager.Instance.ProfilePage.ShowPage();
            Host.Run(0.5f);
            // The profile shows the stored level as a plain number, and its aircraft panel adds
            // the prefix "Level: ". The hangar's level label matches the same text.
            string level = TextAt("UIManager/ProfilePage/RankPanel/StrongestAircraft/_level");
            Assert.Equal(Data.CurrentAircraftData.Ships[index].Level.ToString(), level);
            Assert.Equal("Level: " + level, TextAt("UIManager/ProfilePage/AircraftPanel/_txtLvl"));
            UIManager.Instance.ProfilePage.HideToBackToPrePage();
            OpenEquipment("_shipTab");
            Assert.Equal(level, TextAt(Page + "RightPanel/LevelGroup/Level"));

            // Bought in the hangar first (level 0), the map's unlock raises it to 1 and counts it once.
            Scenes.StartUI(true);
            Data.PlayerInfo.Gold = 5000;
            // A fresh save buys ship 1 with coins at level 0. The map's unlock then raises it to 1
            // while the ship count stays 2.
            Assert.True(Data.Upgrade(EquipmentType.Ship, 1, true));
            Data.PlayerInfo.CurrentLevel = 3;
            UIManager.Instance.SelectLevelPage.ShowPage();
            Host.Run(1f);
            Assert.Equal(1, Data.CurrentAircraftData.Ships[1].Level);
            Assert.Equal(2, QuestController.Instance.AchievementProgress.Find(a => a.Type == QuestType.CountShip).Num);
        }

        [Fact]
        public void ShipShopBuysATappedShip()
        {
            Scenes.StartUI(true);
            Data.PlayerInfo.Gold = 5000;
            UIManager.Instance.HomePage.OpenShipPage();
            Host.Run(0.5f);
            const string Shop = "UIManager/ShopPage/";
            Transform items = Host.FindPath(Shop + "AircraftContent/Content").transform;
            // Every ship of the table is listed (an owned eighth ship can be equipped).
            Assert.Equal(Data.ShipsUpgradeData.Ships.Count, items.childCount);
            // The equipped Falcon upgraded to its last level: its coin button goes with its group.
            int levels = Data.ShipsUpgradeData.Ships[0].Levels.Count;
            // One coin tap per remaining level, until the level equals Levels.Count. After that
            // the coin button no longer takes a click.
            for (int level = Data.CurrentAircraftData.Ships[0].Level; level < levels; level++)
                Tap(Shop + "_group1/_btnCoin");
            Assert.Equal(levels, Data.CurrentAircraftData.Ships[0].Level);
            Assert.False(PointerInput.Click(Host.FindPath(Shop + "_group1/_btnCoin")));
            // Listed by stars: the third is the Phoenix, sold for coins.
            Assert.True(PointerInput.Click(items.GetChild(2).gameObject));
            Assert.Equal(2, UIManager.Instance.ShopPage.AircraftSelectedIndex);
            int gold = Data.PlayerInfo.Gold;
            // The price is the coin price less the rank discount, rounded up. For example, 999 at
            // a 0.05 discount gives 949.05, which becomes 950.
            int cost = Mathf.CeilToInt(Data.ShipsUpgradeData.Ships[2].CoinPrice * (1f - Data.GetRankInfo().Discount));
            Tap(Shop + "_group1/_btnCoin");
            Assert.Equal(gold - cost, Data.PlayerInfo.Gold);
            // A bought ship starts at level 0 (shown as level 1), as the saved data reads it back.
            Assert.Equal(0, Data.CurrentAircraftData.Ships[2].Level);
            // Equipping sets IndexShip to 2, and both values survive the restart below.
            Tap(Shop + "_btnEquip");
            Assert.Equal(2, Data.PlayerInfo.IndexShip);
            Scenes.StartUI(false);
            Assert.Equal(0, Data.CurrentAircraftData.Ships[2].Level);
            Assert.Equal(2, Data.PlayerInfo.IndexShip);
        }
    }
}
