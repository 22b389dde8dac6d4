/*
 * Checks the UI scene's start and its page navigation: the home page with saved balances, back and
 * Escape popping the page stack, the stack's handling of destroyed pages, the tutorial's hangar
 * step and the home buttons, queued announcements and notification badges. Scenes.StartUI restarts
 * the scene as a new player or over the saved data. Each test then drives pages either by calling
 * them directly or through PointerInput taps and key presses, and reads the results from
 * UIManagerStatic.PageStack and from the texts found by path.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Reads the UI Text shown on the object at path.
        /// </summary>
        static string Text(string path)
        {
            return Host.FindPath(path).GetComponent<Text>().text;
        }

        [Fact]
        public void StartShowsTheHomePageWithTheSavedValues()
        {
            Scenes.StartUI(true);
            Assert.True(UIManager.Instance.HomePage.gameObject.activeInHierarchy);
            Assert.Same(UIManager.Instance.HomePage, UIManagerStatic.PageStack.Peek());
            // A new player starts with 1000 gold.
            Assert.Equal("1000", Text("UIManager/TopBarController/_txtGold"));

            MonoService<GameData>.Instance.PlayerInfo.AddGold(234);
            MonoService<GameData>.Instance.PlayerInfo.UseFuel(5);
            // Restarting over the saved data keeps the changes: 1000 + 234 gives "1234", and the
            // fuel reads "25" after the 5 used.
            Scenes.StartUI(false);
            Assert.Equal("1234", Text("UIManager/TopBarController/_txtGold"));
            Assert.Equal("25", Text("UIManager/TopBarController/_txtFuel"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void BackPopsThePageStack()
        {
            Scenes.StartUI(true);
            Host.Run(0.5f);
            // The tutorial is skipped before the pages are driven by hand.
            Host.FindPath("TutorialController/_uiTutorial").GetComponent<TutorialUI>().Skip();
            var ui = UIManager.Instance;
            ui.HomePage.HideToNextToNewPage();
            ui.SelectLevelPage.ShowPage();
            Host.Run(0.5f);
            ui.SelectLevelPage.HideToNextToNewPage();
            ui.EquipmentPage.ShowPage();
            Host.Run(0.5f);
            // Three pages are on the stack: home, level select and equipment.
            Assert.Equal(3, UIManagerStatic.PageStack.Count);

            // The back button pops the equipment page and brings level select back to the top.
            Assert.True(PointerInput.Click(Host.FindPath("UIManager/EquipmentPage/_btnBack")));
            Host.Run(0.5f);
            Assert.False(ui.EquipmentPage.gameObject.activeSelf);
            Assert.True(ui.SelectLevelPage.gameObject.activeSelf);
            Assert.Same(ui.SelectLevelPage, UIManagerStatic.PageStack.Peek());

            // Escape pops the same way as the back button, leaving only the home page.
            Input.PressKey("Escape");
            Host.Run(0.5f);
            Assert.False(ui.SelectLevelPage.gameObject.activeSelf);
            Assert.True(ui.HomePage.gameObject.activeSelf);
            Assert.Single(UIManagerStatic.PageStack);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ADestroyedPageLeavesThePageStackInItsOrder()
        {
            Scenes.StartUI(true);
            var ui = UIManager.Instance;
            var stack = UIManagerStatic.PageStack;
            ui.SelectLevelPage.ShowPage();
            ui.EquipmentPage.ShowPage();
            // The level select page is destroyed while it is still in the stack, under the
            // equipment page.
            Object.DestroyImmediate(ui.SelectLevelPage.gameObject);
            // A push over a destroyed page keeps the pages above it, top first.
            ui.MissionPage.ShowPage();
            // Home sat below the destroyed page and is gone as well, so only the mission page and
            // the equipment page remain.
            Assert.Equal(new PageBase[] { ui.MissionPage, ui.EquipmentPage }, stack.ToArray());
            // The saved page names follow the stack, top first.
            Assert.Equal(new[] { ui.MissionPage.name, ui.EquipmentPage.name }, UIManagerStatic.PagesName);

            // Under a destroyed top page, peek and pop give the page below it.
            ui.ShopPage.ShowPage();
            Object.DestroyImmediate(ui.ShopPage.gameObject);
            // Peeking past the destroyed top page also drops it, so the count falls back to 2.
            Assert.Same(ui.MissionPage, stack.PeekCustome());
            Assert.Equal(2, stack.Count);
            ui.ProfilePage.ShowPage();
            Object.DestroyImmediate(ui.ProfilePage.gameObject);
            // PopCustome skips the destroyed profile page and pops the mission page, leaving the
            // equipment page on top.
            Assert.Same(ui.MissionPage, stack.PopCustome());
            Assert.Same(ui.EquipmentPage, stack.Peek());
        }

        [Fact]
        public void TheTutorialsHangarCopyAndEachHomeButtonOpenTheirPage()
        {
            Scenes.StartUI(true);
            Host.Run(1f);
            var ui = UIManager.Instance;
            // The skip tap is not asserted; the play tap below must still reach the home page.
            PointerInput.Click(Host.FindPath("TutorialController/_uiTutorial/_skip"));
            Assert.True(PointerInput.Click(Host.FindPath("UIManager/HomePage/BtnPlay")));
            Host.Run(0.5f);
            Assert.Same(ui.SelectLevelPage, UIManagerStatic.PageStack.Peek());
            Assert.False(ui.HomePage.gameObject.activeSelf);
            // Back home the next step points at the hangar; its copy opens it.
            PointerInput.Click(Host.FindPath("UIManager/SelectLevelPage/_btnBack"));
            // The longer run gives the tutorial time to show its next step after returning home.
            Host.Run(1.5f);
            Assert.Equal("Your aircraft grows stronger in the hangar.", Text("TutorialController/_uiTutorial/_text"));
            PointerInput.Click(Host.FindPath("TutorialController/_uiTutorial/_text"));
            Host.Step(Scenes.Frame);
            // The tutorial's copy of the hangar button opens the equipment page and moves the
            // tutorial to step 2.
            Assert.True(PointerInput.Click(Host.FindPath("TutorialController/_uiTutorial/FakeButton")));
            Host.Run(0.5f);
            Assert.Same(ui.EquipmentPage, UIManagerStatic.PageStack.Peek());
            Assert.Equal(2, TutorialController.Instance.CurrentOrder);

            // pages and buttons are parallel arrays: the button at index i must open the page at
            // index i.
            var pages = new PageBase[] { ui.MissionPage, ui.AchievementPage, ui.StoragePage, ui.BlackMarketPage,
                ui.SpinPage, ui.TreasurePage, ui.ProfilePage, ui.GiveAwayPopup };
            string[] buttons = { "BtnMission", "BtnAchievement", "BtnStorage", "BtnBlackMarket", "BtnSpin", "BtnTreasure", "_avatar", "BtnWatchAds" };
            for (int i = 0; i < buttons.Length; i++)
            {
                // Escape first returns to the home page, so each button is tapped from there.
                Input.PressKey("Escape");
                Host.Run(0.5f);
                Assert.True(PointerInput.Click(Host.FindPath("UIManager/HomePage/" + buttons[i])));
                Host.Run(0.5f);
                Assert.Same(pages[i], UIManagerStatic.PageStack.Peek());
                Assert.True(pages[i].gameObject.activeInHierarchy);
            }
            // The give-away popup opens over the home page.
            Assert.True(ui.HomePage.gameObject.activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ASecondAnnouncementWaitsForTheFirst()
        {
            Scenes.StartUI(true);
            var announce = UIManager.Instance.Announce;
            // The second announcement is queued while the first is still open.
            announce.StartAnnounce("", "You got", null, 100);
            announce.StartAnnounce("Not enough Gem", TypeReward.Gem);
            Host.Run(0.5f);
            Assert.Equal("You got", Text("UIManager/Announce/RewardAnnounce/TextInformation"));
            // The first announcement shows no shop button.
            Assert.False(Host.FindPath("UIManager/Announce/RewardAnnounce/ShopButton").activeSelf);

            Assert.True(PointerInput.Click(Host.FindPath("UIManager/Announce/RewardAnnounce/BackButton")));
            Host.Run(0.5f);
            // Closing the first brings up the queued one, which offers the shop for gems.
            Assert.Equal("Not enough Gem", Text("UIManager/Announce/RewardAnnounce/TextInformation"));
            Assert.True(PointerInput.Click(Host.FindPath("UIManager/Announce/RewardAnnounce/ShopButton")));
            Host.Run(0.5f);
            Assert.False(announce.gameObject.activeSelf);
            // Its shop button closes the announcement and opens the coin shop on the gem tab.
            Assert.True(Host.FindPath("UIManager/CoinShopPage/_gemGroup").activeInHierarchy);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ABadgeSetShowsOnItsButton()
        {
            Scenes.StartUI(true);
            var badge = Host.FindPath("UIManager/HomePage/BtnStorage/NotifiStorage");
            Assert.False(badge.activeSelf);
            // Setting the Card badge with value 2 shows it on the storage button, and
            // CheckShowNotifi reports the same pair.
            IngameNotifiController.Instance.SetActiveNotifiStorage(AllRewardType.Card, 2);
            Assert.True(badge.activeInHierarchy);
            Assert.True(IngameNotifiController.Instance.CheckShowNotifi(AllRewardType.Card, 2));
            // Deactivating with true hides the storage badge again.
            IngameNotifiController.Instance.DeactiveNotifiStorage(true);
            Assert.False(badge.activeSelf);
            // The chest badge shows at start while a chest is held: a new player's free chest.
            var chest = Host.FindPath("UIManager/HomePage/BtnTreasure/NotifiTreasure");
            Assert.True(chest.activeInHierarchy);
            var inventory = Sydelio.Common.MonoService<GameData>.Instance.Inventory;
            // With the first treasure count at 0 and saved, the next start shows no chest badge.
            inventory.Treasures[0].num = 0;
            inventory.SaveData();
            Scenes.StartUI(false);
            Assert.False(Host.FindPath("UIManager/HomePage/BtnTreasure/NotifiTreasure").activeSelf);
        }
    }
}
