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
            UIManager.Instance.PopupPage.ShowSkipBossBattle(() => attack(), () => die());
            Host.Step(1f / 60f);
        }

        [Fact]
        public void ASkipSpendsItsGemsAndEndsTheBoss()
        {
            var player = NewPlayerInMenu();
            // Easy stage 2 costs 20 gems to skip.
            BossBattleLoader.SetMode(BossBattleLoader.BossBattleMode.Easy);
            BossBattleLoader.UnlockLevel(1);
            Assert.True(BossBattleLoader.AllowSkipThisBoss());
            player.AddGem(50);
            int gem = player.Gem;
            bool attacked = false, died = false;
            ShowSkip(() => attacked = true, () => died = true);

            Assert.True(PointerInput.Click(Host.FindPath("UIManager/PopupPage/_skipBossBattlePopup/_btaSkipBoss")));
            Assert.True(died);
            Assert.False(attacked);
            Assert.Equal(gem - 20, player.Gem);
            Assert.False(UIManager.Instance.PopupPage.gameObject.activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TooFewGemsRefuseTheSkipAndTheBossFights()
        {
            var player = NewPlayerInMenu();
            // Hard stage 3 costs 80 gems to skip.
            BossBattleLoader.SetMode(BossBattleLoader.BossBattleMode.Hard);
            BossBattleLoader.UnlockLevel(2);
            player.UseGem(player.Gem);
            player.AddGem(79);
            bool attacked = false, died = false;
            ShowSkip(() => attacked = true, () => died = true);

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
