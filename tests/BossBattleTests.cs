/*
 * Checks the menu side of the boss battle: the skip popup's gem charge and callbacks, the treasure
 * offered after a difficulty's last stage, and a boost item carried into the fight. Helpers build
 * each starting point. NewPlayerInMenu wipes the prefs and loads the UI scene. OpenEasyStage taps
 * from the level map to a stage's start page. PlayUntilTheBossAttacks presses Play and polls until
 * a boss can attack. ShowSkip opens the popup with the caller's actions and steps one frame, so
 * the popup is active before any button is clicked.
 */
using System.IO;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class BossBattleTests
    {
        // A new player in the menu, as the program starts.
        private static PlayerInfo NewPlayerInMenu()
        {
            // The order matters here. The prefs file goes before Reload, and the scene table is
            // registered and the host reset before UIScene is loaded.
            File.Delete("PlayerPrefs.json");
            PlayerPrefs.Reload();
            Example.SceneTable.Register();
            Host.Reset();
            Host.LoadSceneNow("UIScene");
            Host.Step(1f / 60f);
            return MonoService<GameData>.Instance.PlayerInfo;
        }

        // The popup the boss battle shows when a boss that can be skipped has come in.
        private static void ShowSkip(System.Action attack, System.Action die)
        {
            // Each call wraps the given actions in new lambdas, so the popup gets new delegates
            // every time it is shown. The reopened-popup test depends on this.
            UIManager.Instance.PopupPage.ShowSkipBossBattle(() => attack(), () => die());
            Host.Step(1f / 60f);
        }

        // From the level map to the Easy stage's start page, as the player taps there.
        private static void OpenEasyStage(string stage)
        {
            UIManager.Instance.SelectLevelPage.ShowPage();
            Host.Run(1f);
            PointerInput.Click(Host.FindPath("UIManager/SelectLevelPage/ModePlayUI/_btnBossBattle"));
            Host.Run(1f);
            PointerInput.Click(Host.FindPath("UIManager/BossBattlePage/_slide/_contentEasy/" + stage));
            Host.Run(1f);
        }

        // Play on the start page, then the frames until the boss can attack.
        private static Boss PlayUntilTheBossAttacks()
        {
            PointerInput.Click(Host.FindPath("UIManager/StartPage/ItemPage/_btnPlay"));
            Boss boss = null;
            // Polls in steps of 0.05 s, at most 200 of them, which is 10 s of game time. If time
            // runs out it returns whatever FindObjectOfType last found, which may be null or a
            // boss that cannot attack yet.
            for (int i = 0; i < 200 && (boss == null || !boss.CanAttack); i++)
            {
                Host.Run(0.05f);
                boss = Object.FindObjectOfType<Boss>();
            }
            return boss;
        }

        [Fact]
        public void TheTreasureOfADifficultyWonIsOfferedBackOnItsPageAndPaidOnce()
        {
            Scenes.StartUI(true);
            var treasures = MonoService<GameData>.Instance.Inventory.Treasures;
            MonoService<GameData>.Instance.PlayerInfo.CurrentLevel = 5;
            // Easy's last stage, the two before it cleared: its treasure is two bad boxes.
            BossBattleLoader.SetMode(BossBattleLoader.BossBattleMode.Easy);
            BossBattleLoader.UnlockLevel(2);
            OpenEasyStage("Stage 3");
            var boss = PlayUntilTheBossAttacks();
            boss.GetComponent<EnemyTriggerDam>().TakeDamage(boss.CurHp);
            Host.Run(4f);
            // Counted after the win and before the claim, so the later +2 is only the claimed
            // treasure and not the stage's own reward.
            int boxes = treasures[(int)TreasureType.Bad].num;

            // Home goes back to the boss battle page, with the treasure offered over it.
            PointerInput.Click(Host.FindPath("UIManager/PopupPage/_bossBattleWinPopup/_btnHome"));
            Host.Run(4f);
            const string gift = "UIManager/Announce/_getRewardBossBattlePopUp";
            Assert.True(Host.FindPath(gift).activeInHierarchy);
            Assert.Equal("2", Host.FindPath(gift + "/_txtGitCount").GetComponent<UnityEngine.UI.Text>().text);
            PointerInput.Click(Host.FindPath(gift + "/_btnClaim"));
            Assert.Equal(boxes + 2, treasures[(int)TreasureType.Bad].num);
            // Claiming leaves the boss battle page on top of the page stack.
            Assert.Same(UIManager.Instance.BossBattlePage, UIManagerStatic.PageStack.Peek());

            // A second show after the claim must neither open the popup nor pay the boxes again.
            UIManager.Instance.Announce.ShowRewardBossBattlePopUp();
            Assert.False(Host.FindPath(gift).activeInHierarchy);
            Assert.Equal(boxes + 2, treasures[(int)TreasureType.Bad].num);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheBoostItemChosenOnTheStartPageArmsTheShipInTheBattle()
        {
            Scenes.StartUI(true);
            var player = MonoService<GameData>.Instance.PlayerInfo;
            player.CurrentLevel = 5;
            BossBattleLoader.SetMode(BossBattleLoader.BossBattleMode.Easy);
            OpenEasyStage("Stage 1");
            const string items = "UIManager/StartPage/ItemPage/Items/Item 3/";
            PointerInput.Click(Host.FindPath(items + "BuyMore"));
            // Buying pack 1 of item 3 must give at least one QuadBullet before the item is
            // selected on its base button.
            PointerInput.Click(Host.FindPath("UIManager/StartPage/PopupBuyItem/Pack 1/ButtonBuy"));
            int bought = player.NumberItem[(int)ItemType.QuadBullet];
            Assert.True(bought > 0);
            PointerInput.Click(Host.FindPath(items + "BaseButton"));
            PlayUntilTheBossAttacks();

            // Bullet level 10 is what the chosen QuadBullet leaves the ship at, and using it
            // lowers the stock by one.
            Assert.Equal(10, PlayerController.Instance.PlayerBulletLevel);
            Assert.Equal(bought - 1, player.NumberItem[(int)ItemType.QuadBullet]);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ASkipSpendsItsGemsAndEndsTheBoss()
        {
            var player = NewPlayerInMenu();
            // Easy stage 2 costs 20 gems to skip.
            BossBattleLoader.SetMode(BossBattleLoader.BossBattleMode.Easy);
            BossBattleLoader.UnlockLevel(1);
            // Once level 1 is unlocked, the current Easy boss must be one that can be skipped.
            Assert.True(BossBattleLoader.AllowSkipThisBoss());
            player.AddGem(50);
            // Read after the 50-gem top-up, so the skip's charge is checked as a plain difference:
            // gem - 20.
            int gem = player.Gem;
            bool attacked = false, died = false;
            ShowSkip(() => attacked = true, () => died = true);

            // Click returns true when the button took the click. The skip must run only the die
            // action and close PopupPage.
            Assert.True(PointerInput.Click(Host.FindPath("UIManager/PopupPage/_skipBossBattlePopup/_btaSkipBoss")));
            Assert.True(died);
            Assert.False(attacked);
            Assert.Equal(gem - 20, player.Gem);
            Assert.False(UIManager.Instance.PopupPage.gameObject.activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AReopenedSkipPopupRunsOnlyItsLastCallbacksOnce()
        {
            var player = NewPlayerInMenu();
            BossBattleLoader.SetMode(BossBattleLoader.BossBattleMode.Easy);
            BossBattleLoader.UnlockLevel(1);
            player.AddGem(50);
            int gem = player.Gem;
            int attacks = 0, deaths = 0;
            // The popup is shown twice before one skip. Only the second set of actions may fire,
            // so one skip gives one death and one charge of 20.
            ShowSkip(() => attacks++, () => deaths++);
            ShowSkip(() => attacks++, () => deaths++);
            PointerInput.Click(Host.FindPath("UIManager/PopupPage/_skipBossBattlePopup/_btaSkipBoss"));
            Assert.Equal(1, deaths);
            Assert.Equal(gem - 20, player.Gem);

            // A third show, then cancelled, runs its attack action once. It adds no death, and the
            // earlier sets stay silent.
            ShowSkip(() => attacks++, () => deaths++);
            PointerInput.Click(Host.FindPath("UIManager/PopupPage/_skipBossBattlePopup/_btaCancelSkipBoss"));
            Assert.Equal(1, attacks);
            Assert.Equal(1, deaths);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheWinModeTreasureShownTwiceIsPaidOnce()
        {
            Scenes.StartUI(true);
            var treasures = MonoService<GameData>.Instance.Inventory.Treasures;
            int boxes = treasures[(int)TreasureType.Bad].num;
            // The win-mode gift is stored straight into prefs under IsWonMode. The claim below is
            // expected to add 2 bad boxes for it.
            PlayerPrefs.SetString("IsWonMode", JsonUtility.ToJson(new GiftWonModeInfo(true, 1, 2)));
            // The gift is shown twice before a claim, and the one claim must pay it once, not
            // twice.
            UIManager.Instance.Announce.ShowRewardBossBattlePopUp();
            UIManager.Instance.Announce.ShowRewardBossBattlePopUp();
            PointerInput.Click(Host.FindPath("UIManager/Announce/_getRewardBossBattlePopUp/_btnClaim"));
            Assert.Equal(boxes + 2, treasures[(int)TreasureType.Bad].num);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TooFewGemsRefuseTheSkipAndTheBossFights()
        {
            var player = NewPlayerInMenu();
            // Hard stage 3 costs 80 gems to skip.
            BossBattleLoader.SetMode(BossBattleLoader.BossBattleMode.Hard);
            BossBattleLoader.UnlockLevel(2);
            // Spending the whole balance and then adding 79 leaves exactly 79 gems, one short of
            // the 80 this skip costs.
            player.UseGem(player.Gem);
            player.AddGem(79);
            bool attacked = false, died = false;
            ShowSkip(() => attacked = true, () => died = true);

            // The refused skip runs neither action and charges nothing. The popup stays open, so
            // Cancel can still be clicked.
            PointerInput.Click(Host.FindPath("UIManager/PopupPage/_skipBossBattlePopup/_btaSkipBoss"));
            Assert.False(died);
            Assert.Equal(79, player.Gem);

            Assert.True(PointerInput.Click(Host.FindPath("UIManager/PopupPage/_skipBossBattlePopup/_btaCancelSkipBoss")));
            Assert.True(attacked);
            Assert.False(died);
            Assert.Equal(79, player.Gem);
            Assert.Empty(Host.Exceptions);
        }
    }
}
