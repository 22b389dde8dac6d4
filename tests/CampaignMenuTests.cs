/*
 * Checks the campaign menu: the level map and its locks, and a level's values on the start page.
 * It also covers buying and picking boost items with gold, spending fuel on Play, the combat power
 * warning, and the way home after the rating question. Tap clicks a path and runs the host for a
 * given time in Frame-sized steps. OpenMap starts the UI as a new player, can save a current level
 * first, and shows the map. OpenLevel adds a tap on one level. The gold and fuel numbers asserted
 * are those of the player OpenMap starts from.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CampaignMenuTests
    {
        /// <summary>
        /// Base paths for the map's level group and the start page's item page. Tests add child
        /// names to them.
        /// </summary>
        const string Map = "UIManager/SelectLevelPage/_group/";
        const string Start = "UIManager/StartPage/ItemPage/";

        static PlayerInfo Player
        {
            get { return MonoService<GameData>.Instance.PlayerInfo; }
        }

        static string Text(string path)
        {
            return Host.FindPath(path).GetComponent<Text>().text;
        }

        /// <summary>
        /// By default this runs one Frame after the click so its handlers finish before the next
        /// assert. Page changes pass longer times.
        /// </summary>
        static void Tap(string path, float seconds = Scenes.Frame)
        {
            PointerInput.Click(Host.FindPath(path));
            Host.Run(seconds, Scenes.Frame);
        }

        /// A new player (or one at the given level) on the level map, opened as the home page's
        /// button opens it.
        static void OpenMap(int currentLevel = 0)
        {
            Scenes.StartUI(true);
            // Zero keeps the new player's level. A positive value is set and saved before the map
            // opens, so the map reads it.
            if (currentLevel > 0)
            {
                Player.CurrentLevel = currentLevel;
                Player.SaveData();
            }
            UIManager.Instance.SelectLevelPage.ShowPage();
            Host.Run(1f, Scenes.Frame);
        }

        static void OpenLevel(int level, int currentLevel = 0)
        {
            OpenMap(currentLevel);
            Tap(Map + "Level " + level, 1.5f);
        }

        [Fact]
        public void AnOpenLevelOpensTheStartPageWithItsValues()
        {
            OpenMap();
            Assert.False(Host.FindPath(Map + "Level 1/Lock").activeSelf);
            Assert.True(Host.FindPath(Map + "Level 2/Lock").activeSelf);
            // The map holds every level file's level.
            Assert.True(Host.FindPath(Map + "Level 20/Lock").activeSelf);

            Tap(Map + "Level 1", 1.5f);
            Assert.Same(UIManager.Instance.StartPage, UIManagerStatic.PageStack.Peek());
            // CurrentLevelSelect is zero-based, so Level 1 on the map selects 0.
            Assert.Equal(0, Service<GamePlayState>.Instance.CurrentLevelSelect);
            Assert.Equal("LEVEL   1", Text(Start + "_level"));
            Assert.Equal("5", Text(Start + "_fuelCost"));
            Assert.Equal("300", Text(Start + "_goldGet"));
            Assert.Equal("ENEMIES POWER: 100", Text(Start + "_levelCombatPower"));
            Assert.Equal("COMBAT POWER : " + MonoService<GameData>.Instance.GetPlayerCp(), Text(Start + "_playerCp"));
            Assert.Equal("2", Text(Start + "_groupReward/ShipPart/_txtNum"));
            Assert.Equal("1", Text(Start + "_groupReward/DronePart/_txtNum"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ALockedLevelDoesNothing()
        {
            OpenMap();
            // Level 2 is still locked for a new player, so the tap keeps the map on top and the
            // start page hidden.
            Tap(Map + "Level 2", 1.5f);
            Assert.Same(UIManager.Instance.SelectLevelPage, UIManagerStatic.PageStack.Peek());
            Assert.False(UIManager.Instance.StartPage.gameObject.activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ADroneUnlockedByLevelIsAnnouncedOnTheMap()
        {
            // Spark unlocks at level 2.
            OpenMap(2);
            // Drones[1] at level 1 shows that the drone unlock was applied when the map opened.
            Assert.Equal(1, MonoService<GameData>.Instance.CurrentAircraftData.Drones[1].Level);
            Assert.True(UIManager.Instance.Announce.gameObject.activeSelf);
            Assert.False(Host.FindPath(Map + "Level 3/Lock").activeSelf);
        }

        [Fact]
        public void ABoostItemIsBoughtWithGoldAndSelected()
        {
            OpenLevel(1);
            Tap(Start + "Items/Item 2/BaseButton");
            Assert.True(UIManager.Instance.StartPage.PopupBuyItem.gameObject.activeSelf);
            Assert.Equal("500", Text("UIManager/StartPage/PopupBuyItem/Pack 1/Cost"));

            Tap("UIManager/StartPage/PopupBuyItem/Pack 1/ButtonBuy");
            // 500 gold left after a 500 cost means the player started this test with 1000.
            Assert.Equal(500, Player.Gold);
            Assert.Equal(1, Player.NumberItem[(int)ItemType.TripleBullet]);
            Assert.Equal("1", Text(Start + "Items/Item 2/Number"));

            // The first tap opened the buy popup because none was owned. With one owned now, the
            // same tap selects the item.
            Tap(Start + "Items/Item 2/BaseButton");
            Assert.Equal((int)ItemType.TripleBullet, UIManager.Instance.StartPage.ItemPage.ItemSelect);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TooLittleGoldSpendsNothing()
        {
            OpenLevel(1);
            // 100 gold is below pack 1's cost, so the buy must leave the gold and Bomb count
            // unchanged and show an announcement instead.
            Player.Gold = 100;
            Tap(Start + "Items/Item 4/BuyMore");
            Tap("UIManager/StartPage/PopupBuyItem/Pack 1/ButtonBuy");
            Assert.Equal(100, Player.Gold);
            Assert.Equal(0, Player.NumberItem[(int)ItemType.Bomb]);
            Assert.True(UIManager.Instance.Announce.gameObject.activeSelf);
        }

        [Fact]
        public void PlaySpendsTheFuelAndLeavesForTheGameScene()
        {
            OpenLevel(1);
            Tap(Start + "_btnPlay");
            // Fuel drops from 30 to 25, the 5 shown as Level 1's cost. ItemUse stays -1 because no
            // boost was selected.
            Assert.Equal(25, Player.Fuel);
            Assert.Equal(-1, Service<GamePlayState>.Instance.ItemUse);
            Host.Run(0.1f, Scenes.Frame);
            Assert.Equal("InGameScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TooLittleFuelSpendsNothing()
        {
            OpenLevel(1);
            // 2 is below Level 1's fuel cost of 5, so Play must spend nothing and the app must
            // stay in UIScene.
            Player.Fuel = 2;
            Tap(Start + "_btnPlay", 0.5f);
            Assert.Equal(2, Player.Fuel);
            Assert.True(UIManager.Instance.Announce.gameObject.activeSelf);
            Assert.Equal("UIScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AfterTheRatingQuestionTheMapsBackLeadsHome()
        {
            Scenes.StartGameScene();
            // The fifth level played asks for a rating as the menu comes back.
            RatingController.Instance.LvlCount = 4;
            Tap("UIManager/GamePage/_btnPause");
            Tap("UIManager/PopupPage/_pausePopup/_btnQuit", 1f);
            Assert.True(UIManager.Instance.RatingPopup.gameObject.activeSelf);
            Tap("UIManager/RatingPopup/_btnLater", 0.5f);
            // Later dismisses the rating. The map is then opened from home, so its Back must
            // return to HomePage, and BtnPlay must still take a click.
            Tap("UIManager/HomePage/BtnPlay", 1f);
            Tap("UIManager/SelectLevelPage/_btnBack", 1f);
            Assert.Same(UIManager.Instance.HomePage, UIManagerStatic.PageStack.Peek());
            Assert.True(PointerInput.Click(Host.FindPath("UIManager/HomePage/BtnPlay")));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AStrongerLevelWarnsAndPlayAnywayStartsIt()
        {
            // Level 3 asks 260 combat power; a new player has less.
            OpenLevel(3, 2);
            Tap(Start + "_btnPlay");
            Assert.True(UIManager.Instance.StartPage.WarningCp.gameObject.activeSelf);
            Assert.Equal("260", UIManager.Instance.StartPage.WarningCp.EnemyPower.text);
            // The warning holds Play back, so fuel is still 30 until Yes is pressed.
            Assert.Equal(30, Player.Fuel);

            Tap("UIManager/StartPage/WarningCp/_btnYes", 0.1f);
            // Yes spends level 3's fuel, taking it from 30 to 24, and loads the game scene.
            Assert.Equal(24, Player.Fuel);
            Assert.Equal("InGameScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void UpgradeOnTheWarningLeavesTheStartPageForTheShipShop()
        {
            OpenLevel(3, 2);
            Tap(Start + "_btnPlay");
            Tap("UIManager/StartPage/WarningCp/_btnUpgrade", 0.5f);
            Assert.Same(UIManager.Instance.ShopPage, UIManagerStatic.PageStack.Peek());
            // Upgrade takes the start page off the stack instead of just covering it with the
            // shop.
            Assert.DoesNotContain(UIManager.Instance.StartPage, UIManagerStatic.PageStack);
            Assert.Empty(Host.Exceptions);
        }
    }
}
