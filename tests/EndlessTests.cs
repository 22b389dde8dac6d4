/*
 * Checks endless mode: its unlock on the map, the lobby's rank and score, the round rewards held
 * in BackupData during a run, the coin card bonus, the no-repeat wave pool, the endless fuel cost,
 * and skip items. It also covers what the lobby recovers from a run left unclaimed or ended by
 * closing the app. Runs are kept short by putting ShortLevel into LevelService's first six
 * entries, which the first block of waves draws from, and removing them in finally. During a run
 * the rewards sit in BackupData. Losing the ship pays them to the player, and a later claim in the
 * popup or lobby adds the score without paying them again.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EndlessTests
    {
        static string Text(string path)
        {
            return Host.FindPath(path).GetComponent<Text>().text;
        }

        static bool Shown(string path)
        {
            return Host.FindPath(path).activeInHierarchy;
        }

        static PlayerInfo Player => MonoService<GameData>.Instance.PlayerInfo;

        [Fact]
        public void AModeIsLockedBelowItsLevelAndOpensAbove()
        {
            const string endless = "UIManager/SelectLevelPage/ModePlayUI/_btnEndless";
            Scenes.StartUI(true);
            UIManager.Instance.SelectLevelPage.ShowPage();
            Host.Step(Scenes.Frame);
            // A new player sees the level needed on the locked endless button.
            Assert.Equal("Unlock At Level 3", Text(endless + "/txtDescription"));
            // No button on the map opens a mode below its level; the locked one shows its level.
            foreach (var button in UIManager.Instance.SelectLevelPage.GetComponentsInChildren<ButtonAnimation>())
            {
                // Every mode button on the map is clicked except Back. Back is skipped because it
                // would leave the map, and the check after the loop needs the map still on top.
                if (button == UIManager.Instance.SelectLevelPage.BtnBack) continue;
                PointerInput.Click(button.gameObject);
                Host.Run(1f);
            }
            Assert.Same(UIManager.Instance.SelectLevelPage, UIManagerStatic.PageStack.Peek());
            PointerInput.Click(Host.FindPath(endless));
            Host.Run(1f);
            // While locked, a tap shows the button's body and no notification.
            Assert.True(Shown(endless + "/_body"));
            Assert.False(Shown(endless + "/NotifiEndlessMode"));

            // Level 3 is saved and the UI restarted without a wipe. That must unlock endless but
            // not boss battle.
            Player.CurrentLevel = 3;
            Player.SaveData();
            Scenes.StartUI(false);
            UIManager.Instance.SelectLevelPage.ShowPage();
            Host.Step(Scenes.Frame);
            Assert.True(Player.UnlockModeData.isUnlockEndlessMode);
            Assert.False(Player.UnlockModeData.isUnlockBossBattleMode);
            Assert.True(Shown(endless + "/NotifiEndlessMode"));
            PointerInput.Click(Host.FindPath(endless));
            Host.Step(Scenes.Frame);
            Assert.True(UIManager.Instance.EndlessPage.gameObject.activeInHierarchy);
            Assert.Same(UIManager.Instance.EndlessPage, UIManagerStatic.PageStack.Peek());
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheLobbyShowsTheSavedRankAndScore()
        {
            Scenes.StartUI(true);
            Player.PLayerEndlessInfor.CurRank = 1;
            Player.PLayerEndlessInfor.TotalScore = 2500;
            Player.PLayerEndlessInfor.BestWave = 7;
            Player.SaveData();
            Scenes.StartUI(false);
            UIManager.Instance.EndlessPage.ShowPage();
            Host.Step(Scenes.Frame);

            // CurRank 1 is shown by name, and the score is printed with a thousands separator:
            // 2500 becomes 2,500.
            Assert.Equal("BRONZE", Text("UIManager/EndlessPage/_top/_txtRankName"));
            Assert.Equal("2,500", Text("UIManager/EndlessPage/_top/_txtScore"));
            Assert.Equal("7", Text("UIManager/EndlessPage/_top/_txtWave"));
            // The next rank, Silver: its score and its two rewards.
            Assert.Equal("5,000", Text("UIManager/EndlessPage/_bot/_txtNextRankScore"));
            Assert.Equal("1000", Text("UIManager/EndlessPage/_bot/_reward/_txtNum"));
            Assert.Equal(2, UIManager.Instance.EndlessPage.Bot.GetComponentsInChildren<EndlessRankReward>().Length);
            // 2500 is below the next rank's 5,000, so no rank-up popup opens.
            Assert.False(Shown("UIManager/EndlessPage/_rewardPopup"));
            Assert.Empty(Host.Exceptions);
        }

        // One wave: two enemies fly in along path 0 to the column above the ship, and hold fire.
        const string ShortLevel = @"{""CombatPower"":100,
""Waves"":[{""WaveType"":""Enemy"",""IsTeam"":true,""IdleType"":""StayAndJump"",""TimeMove"":1,
 ""Enemies"":[{""Rows"":[{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":0}]},
  {""Rows"":[{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":0}]}],
 ""Paths"":[{""Index"":0,""MoveSpeed"":5,""Distance"":0.2,""Cells"":[{""Row"":0,""Coll"":3},{""Row"":1,""Coll"":3}]}],
 ""FireRate"":0,""NumEnemyAttack"":0,""Items"":{""NumEnemiesCanHaveItem"":0}}]}";

        [Fact]
        public void ARunPlaysRoundsAndTheShipLostKeepsTheirRewards()
        {
            Scenes.StartUI(true);
            int gold = Player.Gold;
            var state = Service<GamePlayState>.Instance;
            state.ModePlay = ModePlay.Endless;
            // These are set by hand because the scene is loaded straight from here rather than
            // through the start page.
            state.EndlessSkipItemId = -1;
            state.ShipIndex = -2;
            state.DroneIndex = -2;
            state.ItemUse = -1;
            // The first block's waves come from levels 1 to 6: here the short level above.
            var levels = Service<LevelService>.Instance.LevelData;
            var level = ScriptableObject.CreateInstance<LevelData>();
            JsonUtility.FromJsonOverwrite(ShortLevel, level);
            for (int i = 0; i < 6; i++) levels[i] = level;
            Host.LoadSceneNow("InGameScene");
            Host.Step(Scenes.Frame);
            // The BackupData object is read after the first frame and kept. The asserts then read
            // its live values as the run goes on.
            BackupData backup = MonoService<GameData>.Instance.BackupData;
            const string popup = "UIManager/PopupPage/_endlessPopup";
            int score;
            try
            {
                // Rounds 1 and 2 are cleared: the rewards of rounds 2 and 3 are kept aside.
                for (int i = 0; i < 60 && backup.EndlessRound < 3; i++) Host.Run(1f);
                // The loop stops when round 3 starts or after 60 s. By then 300 coins and one bad
                // box are held aside, and gold is still unchanged because nothing is paid yet.
                Assert.Equal(3, backup.EndlessRound);
                Assert.Equal(300, backup.EndlessReward[(int)EndlessRewardType.Coin]);
                Assert.Equal(1, backup.EndlessReward[(int)EndlessRewardType.BadBox]);
                Assert.Equal(gold, Player.Gold);
                // The score is kept here to compare with the total the claim adds later.
                score = state.InGameScore;
                Assert.True(score > 0);
                // The last kills' effects end before the ship is lost.
                Host.Run(2f);

                // The ship is lost in round 3: the popup shows the run and pays its rewards, and
                // the run ends (the ship's guns are left firing here).
                Object.FindObjectOfType<PlayerController>().onPlayerHitBullet.Invoke();
                // One frame after the hit, the game over popup shows round 3, the held 300 coins
                // are paid, and the best wave becomes the round reached, 3.
                Host.Step(Scenes.Frame);
                Assert.True(Shown(popup + "/_gameOverPopup"));
                Assert.Equal("3", Text(popup + "/_txtRound"));
                Assert.Equal("300", Text(popup + "/_txtCoin"));
                Assert.Equal(gold + 300, Player.Gold);
                Assert.Equal(3, Player.PLayerEndlessInfor.BestWave);
                // 20 more seconds with the guns still firing must not move the round past 3.
                // BackupData must hold no reward once it has been paid.
                Host.Run(20f);
                Assert.Equal(3, backup.EndlessRound);
                Assert.False(backup.IsHasReward());
            }
            finally
            {
                // Removed in finally, so a failed assert does not leave the short level for other
                // tests.
                for (int i = 0; i < 6; i++) levels.Remove(i);
            }

            // Claim adds the run's score to the total and goes back to the endless page. Gold
            // stays at +300, so the coins are not paid a second time.
            PointerInput.Click(Host.FindPath(popup + "/_btnClaim"));
            Host.Run(3f);
            Assert.Equal(score, Player.PLayerEndlessInfor.TotalScore);
            Assert.False(backup.IsHasReward());
            Assert.Same(UIManager.Instance.EndlessPage, UIManagerStatic.PageStack.Peek());
            Assert.Equal(gold + 300, Player.Gold);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheCoinCardAddsItsBonusToEachRoundsCoinOnce()
        {
            Scenes.StartUI(true);
            // The rare CoinBonus card: +10% coins.
            Player.Card = new PlayerCard(1);
            var state = Service<GamePlayState>.Instance;
            state.ModePlay = ModePlay.Endless;
            state.EndlessSkipItemId = -1;
            var level = ScriptableObject.CreateInstance<LevelData>();
            JsonUtility.FromJsonOverwrite(ShortLevel, level);
            for (int i = 0; i < 6; i++) Service<LevelService>.Instance.LevelData[i] = level;
            BackupData backup = MonoService<GameData>.Instance.BackupData;
            try
            {
                // Loaded inside try so the levels are removed even if the load or a round throws.
                // The loop stops at round 3 or after 60 s.
                Host.LoadSceneNow("InGameScene");
                for (int i = 0; i < 60 && backup.EndlessRound < 3; i++) Host.Run(1f);
            }
            finally
            {
                for (int i = 0; i < 6; i++) Service<LevelService>.Instance.LevelData.Remove(i);
            }
            // Rounds 2 and 3 pay 100 and 200 coins, each with its 10%.
            Assert.Equal(330, backup.EndlessReward[(int)EndlessRewardType.Coin]);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ABlockOfEndlessWavesRepeatsNoneBeforeItsPoolIsSpent()
        {
            // StartGameScene supplies the EndlessModeControler instance that the private method is
            // called on.
            Scenes.StartGameScene();
            // Six levels of one wave each: the first six waves of a block are all six.
            for (int i = 0; i < 6; i++)
            {
                // Each level is built separately, so the six waves come from six separate
                // LevelData objects.
                var level = ScriptableObject.CreateInstance<LevelData>();
                JsonUtility.FromJsonOverwrite(ShortLevel, level);
                Service<LevelService>.Instance.LevelData[i] = level;
            }
            // One entry per parameter of LoadWaveForEndless. The method fills the list object in
            // place, and it is read back from args[0].
            var args = new object[] { new System.Collections.Generic.List<WaveData>(), false, 0 };
            try
            {
                // LoadWaveForEndless is private, so it is reached by reflection with the NonPublic
                // and Instance flags. If its name changes, GetMethod returns null and Invoke
                // throws.
                typeof(EndlessModeControler).GetMethod("LoadWaveForEndless", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(Object.FindObjectOfType<EndlessModeControler>(), args);
            }
            finally
            {
                for (int i = 0; i < 6; i++) Service<LevelService>.Instance.LevelData.Remove(i);
            }
            var waves = (System.Collections.Generic.List<WaveData>)args[0];
            // The set of the first six waves has size 6 only if none of them repeats.
            Assert.Equal(6, new System.Collections.Generic.HashSet<WaveData>(waves.GetRange(0, 6)).Count);
        }

        [Fact]
        public void TheEndlessStartSpendsOnlyTheEndlessFuel()
        {
            Scenes.StartUI(true);
            int fuel = Player.Fuel;
            Service<GamePlayState>.Instance.CurrentLevelSelect = 0;
            // The start UI component is put on a bare GameObject and its handler called directly.
            // Only the endless fuel of 5 may be spent.
            new GameObject("EndlessStart").AddComponent<EndlessStartGameUI>().ButtonRunEndless();
            Assert.Equal(fuel - 5, Player.Fuel);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ASkipItemStartsTheRunAtItsRoundWithItsRewards()
        {
            Scenes.StartUI(true);
            // Gives the skip item that the later asserts read at index 0. Starting the run uses it
            // up, bringing its count to 0.
            Player.GetAllRewardType(AllRewardType.SkipEndless, 0, 1);
            int gold = Player.Gold;
            int gem = Player.Gem;
            var state = Service<GamePlayState>.Instance;
            state.ModePlay = ModePlay.Endless;
            UIManager.Instance.EndlessPage.ShowPage();
            Host.Run(1f);
            PointerInput.Click(Host.FindPath("UIManager/EndlessPage/_btnPlay"));
            Host.Step(Scenes.Frame);

            // Held down, the skip item shows its info; let go, it is picked.
            const string items = "UIManager/StartPage/ItemPage/";
            Assert.False(Shown(items + "_endlessItemSelect"));
            // Press and Release are sent separately so the info text can be checked while the item
            // is held.
            PointerInput.Press(Host.FindPath(items + "_endlessItemGroup/SkipItem0"));
            Assert.Equal("+ 5 waves\n+2000 scores", Text(items + "_itemInfor/Text"));
            PointerInput.Release(Host.FindPath(items + "_endlessItemGroup/SkipItem0"));
            Assert.False(Shown(items + "_itemInfor"));
            Assert.True(Shown(items + "_endlessItemGroup/SkipItem0/_endlessItemSelect"));
            // Letting go stores item 0 in EndlessSkipItemId, which the in-game scene reads when it
            // loads.
            Assert.Equal(0, state.EndlessSkipItemId);

            // The skip item starts the run at round 5 with its score: the rewards of rounds 2, 3
            // and 5 are kept aside.
            Host.LoadSceneNow("InGameScene");
            // Starting at round 5 puts 300 coins, 5 gems and one bad box into BackupData. None of
            // it reaches the player yet, so gold is unchanged.
            Host.Step(Scenes.Frame);
            BackupData backup = MonoService<GameData>.Instance.BackupData;
            Assert.Equal(0, Player.PLayerEndlessInfor.SkipItemNumber[0]);
            Assert.Equal(300, backup.EndlessReward[(int)EndlessRewardType.Coin]);
            Assert.Equal(5, backup.EndlessReward[(int)EndlessRewardType.Gem]);
            Assert.Equal(1, backup.EndlessReward[(int)EndlessRewardType.BadBox]);
            Assert.Equal(gold, Player.Gold);

            // The ship is lost: the round and score are full (no best round yet) and paid.
            Object.FindObjectOfType<PlayerController>().onPlayerHitBullet.Invoke();
            // Losing the ship pays the held rewards: gold +300 and gems +5. With no earlier best,
            // the best wave becomes 5.
            Host.Step(Scenes.Frame);
            const string popup = "UIManager/PopupPage/_endlessPopup";
            Assert.True(Shown(popup + "/_gameOverPopup"));
            Assert.Equal("5", Text(popup + "/_txtRound"));
            Assert.Equal("2,000", Text(popup + "/_txtScore"));
            Assert.Equal(gold + 300, Player.Gold);
            Assert.Equal(gem + 5, Player.Gem);
            Assert.Equal(5, Player.PLayerEndlessInfor.BestWave);

            // The game ends without the popup's claim: at the next start the lobby offers the
            // run's score, and no reward is paid twice.
            Scenes.StartUI(false);
            // The UI restarts without the popup's claim having been clicked, so the lobby offers
            // the run back.
            UIManager.Instance.EndlessPage.ShowPage();
            Host.Run(3f);
            const string lobby = "UIManager/EndlessPage/_rewardPopup/";
            Assert.True(Shown(lobby + "_backupReward"));
            // Coin shows 0 because the coins were paid when the ship was lost. Claiming adds only
            // the 2000 score, and gold and gems stay put.
            Assert.Equal("0", Text(lobby + "_txtCoin"));
            PointerInput.Click(Host.FindPath(lobby + "_btnClaimBackup"));
            Assert.Equal(2000, Player.PLayerEndlessInfor.TotalScore);
            Assert.Equal(gold + 300, Player.Gold);
            Assert.Equal(gem + 5, Player.Gem);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ARunLeftByClosingTheAppLosesItsScoreInTheLobby()
        {
            Scenes.StartUI(true);
            Player.GetAllRewardType(AllRewardType.SkipEndless, 0, 1);
            var state = Service<GamePlayState>.Instance;
            state.ModePlay = ModePlay.Endless;
            // The run is started directly with skip item 0 chosen, without the start page.
            state.EndlessSkipItemId = 0;
            Host.LoadSceneNow("InGameScene");
            Host.Step(Scenes.Frame);
            // The program ends mid-run, as the player leaving the app: the pause is saved.
            Host.End();
            // The lobby shows the run saved when the program ended, with its score cut by 100%,
            // down to 0.
            Scenes.StartUI(false);
            UIManager.Instance.EndlessPage.ShowPage();
            Host.Step(Scenes.Frame);
            Assert.True(Shown("UIManager/EndlessPage/_rewardPopup/_backupReward"));
            Assert.Equal("(-100%)", Text("UIManager/EndlessPage/_rewardPopup/_txtScoreSub"));
            Assert.Equal("0", Text("UIManager/EndlessPage/_rewardPopup/_txtScore"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ARankUpClaimAddsItsRewardsOnce()
        {
            Scenes.StartUI(true);
            // 6000 is above the 5,000 that the lobby test shows for the rank after Bronze.
            Player.PLayerEndlessInfor.TotalScore = 6000;
            Player.SaveData();
            Scenes.StartUI(false);
            int gold = Player.Gold;
            int gem = Player.Gem;
            var treasures = MonoService<GameData>.Instance.Inventory.Treasures;
            int normal = treasures[(int)TreasureType.Normal].num;

            // Bronze and Silver are passed at once: their rewards add up in one claim.
            UIManager.Instance.EndlessPage.ShowPage();
            // 9 seconds gives the rank-up popup time to open. CurRank ends at 2.
            Host.Run(9f);
            Assert.True(Shown("UIManager/EndlessPage/_rewardPopup/_upRank"));
            Assert.Equal("1500", Text("UIManager/EndlessPage/_rewardPopup/_txtCoinUpRank"));
            Assert.Equal(2, Player.PLayerEndlessInfor.CurRank);
            PointerInput.Click(Host.FindPath("UIManager/EndlessPage/_rewardPopup/_btnClaimUpRank"));
            // Gold, gems and normal boxes each go up once by the summed rewards of both ranks, and
            // the claim closes the popup.
            Assert.Equal(gold + 1500, Player.Gold);
            Assert.Equal(gem + 10, Player.Gem);
            Assert.Equal(normal + 1, treasures[(int)TreasureType.Normal].num);
            Assert.False(Shown("UIManager/EndlessPage/_rewardPopup"));

            // A second restart must neither reopen the popup nor pay again.
            Scenes.StartUI(false);
            UIManager.Instance.EndlessPage.ShowPage();
            Host.Run(9f);
            Assert.False(Shown("UIManager/EndlessPage/_rewardPopup"));
            Assert.Equal(gold + 1500, Player.Gold);
            Assert.Empty(Host.Exceptions);
        }
    }
}
