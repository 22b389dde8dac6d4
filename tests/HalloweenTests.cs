/*
 * Drives the Halloween event page through its scene objects. It covers the one-time free candy,
 * buying candy with gems and trading pumpkins for rewards. It also covers a weekend-only run that
 * spends a candy and pays out pumpkins by round. Click, Shown and Text find objects by scene path,
 * and Click waits one frame. OpenPage writes gems and candies into a fresh save, restarts the UI
 * so they are read back, then shows the page. The play test swaps the endless level list for one
 * short level, and restores it in a finally block even if an assertion fails.
 */
using System;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HalloweenTests
    {
        /// <summary>
        /// Prefix that every page object path is appended to.
        /// </summary>
        const string Page = "UIManager/HalloweenPage/";

        /// <summary>
        /// Read on each use, because every StartUI call makes a new GameData instance.
        /// </summary>
        static GameData Data => MonoService<GameData>.Instance;

        // One wave: two enemies fly in along path 0 to the column above the ship, and hold fire.
        const string ShortLevel = @"{""CombatPower"":100,
""Waves"":[{""WaveType"":""Enemy"",""IsTeam"":true,""IdleType"":""StayAndJump"",""TimeMove"":1,
 ""Enemies"":[{""Rows"":[{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":0}]},
  {""Rows"":[{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":0}]}],
 ""Paths"":[{""Index"":0,""MoveSpeed"":5,""Distance"":0.2,""Cells"":[{""Row"":0,""Coll"":3},{""Row"":1,""Coll"":3}]}],
 ""FireRate"":0,""NumEnemyAttack"":0,""Items"":{""NumEnemiesCanHaveItem"":0}}]}";

        static void Click(string path)
        {
            PointerInput.Click(Host.FindPath(path));
            // One frame lets the click's handler apply its changes before anything is asserted.
            Host.Step(Scenes.Frame);
        }

        static bool Shown(string path)
        {
            return Host.FindPath(path).activeInHierarchy;
        }

        static string Text(string path)
        {
            return Host.FindPath(path).GetComponent<Text>().text;
        }

        static bool IsEventDay
        {
            // Uses the local clock. The play test therefore takes its refusal branch on weekdays
            // and the full run only on Saturday and Sunday.
            get { return DateTime.Now.DayOfWeek == DayOfWeek.Saturday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday; }
        }

        /// A player on the Halloween page; its first open gives the free candy popup.
        static void OpenPage(int gems, int candies)
        {
            // A fresh save gets the values and writes them. StartUI(false) then reloads them, so
            // the page opens over stored data and not over edits made in memory.
            Scenes.StartUI(true);
            Data.PlayerInfo.Gem = gems;
            Data.PlayerInfo.SaveData();
            Data.Inventory.Candies = candies;
            Data.Inventory.SaveData();
            Scenes.StartUI(false);
            UIManager.Instance.HalloweenPage.ShowPage();
            // Half a second lets the page open and its first-open popup show.
            Host.Run(0.5f);
        }

        [Fact]
        public void TheFirstOpenGivesFreeCandyOnce()
        {
            OpenPage(0, 0);
            Assert.True(Shown(Page + "_freeCandyPopup"));
            Click(Page + "_freeCandyPopup/BG/btnClaim");
            Assert.False(Shown(Page + "_freeCandyPopup"));
            // Claiming gives 3 candies to a player who had none.
            Assert.Equal(3, Data.Inventory.Candies);
            // The candy label is only checked after a second of running. It is not checked right
            // after the click.
            Host.Run(1f);
            Assert.Equal("3", Text(Page + "_txtCandyNum"));

            // A second open after a restart: the free popup stays closed and no more candy is
            // given, so the claim was stored.
            Scenes.StartUI(false);
            UIManager.Instance.HalloweenPage.ShowPage();
            Host.Run(0.5f);
            Assert.False(Shown(Page + "_freeCandyPopup"));
            Assert.Equal(3, Data.Inventory.Candies);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void CandyIsBoughtWithGemsAndRefusedWhenShort()
        {
            var pack = Resources.Load<HalloweenData>("Datas/HalloweenData").buyPack[1];
            // The price plus 3 leaves exactly 3 gems after one buy. For example, a price of 10
            // starts at 13 and ends at 3.
            OpenPage(pack.price + 3, 0);
            Click(Page + "_btnToBuyCandy");
            Assert.True(Shown(Page + "_buyCandy"));
            // The button caption is built from the pack's number, as in "Buy x" followed by it.
            Assert.Equal("Buy x" + pack.number, Text(Page + "_buyCandy/BG/btnBuy2/txtName"));
            Click(Page + "_buyCandy/BG/btnBuy2");
            Assert.Equal(3, Data.PlayerInfo.Gem);
            Assert.Equal(pack.number, Data.Inventory.Candies);
            Host.Run(1f);
            Assert.Equal(pack.number.ToString(), Text(Page + "_txtCandyNum"));

            // Three gems left: not enough, announced, and nothing spent.
            Click(Page + "_buyCandy/BG/btnBuy2");
            Assert.Equal(3, Data.PlayerInfo.Gem);
            Assert.Equal(pack.number, Data.Inventory.Candies);
            Assert.True(UIManager.Instance.Announce.gameObject.activeInHierarchy);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void PumpkinsAreExchangedForRewards()
        {
            var rewards = Resources.Load<HalloweenData>("Datas/HalloweenData").rewardInfor;
            OpenPage(0, 0);
            Click(Page + "_freeCandyPopup/BG/btnClaim");
            // Adds exactly the number that reward 0 needs, so one claim uses all of it.
            Data.Inventory.AddHalloweenItem(rewards[0].needed.type, rewards[0].needed.number);
            int gold = Data.PlayerInfo.Gold;
            Click(Page + "_btnExchange");
            Host.Run(0.5f);
            Assert.True(Shown(Page + "_exchangePage"));
            const string row = Page + "_exchangePage/_rewardList/Reward0/";
            // The first pumpkin counter shows the amount held, here the amount needed.
            Assert.Equal(rewards[0].needed.number.ToString(), Text(Page + "_exchangePage/_pumpkinList/Pumpkin0/txtNumber"));

            Click(row + "_btnClaim");
            // Reward 0 is paid as gold here: the gold rises by its number, and the needed pumpkins
            // drop to 0.
            Assert.Equal(gold + rewards[0].number, Data.PlayerInfo.Gold);
            Assert.Equal(0, Data.Inventory.HalloweenItems[(int)rewards[0].needed.type]);
            Assert.True(Shown(Page + "_exchangePage/_earnedPanel"));
            // The earned panel hides on its own within two and a half seconds, and the counter
            // then reads 0.
            Host.Run(2.5f);
            Assert.False(Shown(Page + "_exchangePage/_earnedPanel"));
            Assert.Equal("0", Text(Page + "_exchangePage/_pumpkinList/Pumpkin0/txtNumber"));

            // No pumpkins left: the row gives nothing.
            Click(row + "_btnClaim");
            Assert.Equal(gold + rewards[0].number, Data.PlayerInfo.Gold);
            Assert.Equal(0, Data.Inventory.HalloweenItems[(int)rewards[0].needed.type]);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void PlayIsOnTheEventDaysWithCandyAndARunsPumpkinsAreCollectedAtItsEnd()
        {
            OpenPage(0, 0);
            Click(Page + "_freeCandyPopup/BG/btnClaim");
            // Two candies, so the weekday branch can show that none were spent.
            Data.Inventory.Candies = 2;
            if (!IsEventDay)
            {
                // Other days the page refuses: nothing opens, nothing is spent.
                Click(Page + "_btnPlay");
                Host.Run(2f);
                // On weekdays the play button's own text changes to the refusal message instead of
                // opening anything.
                Assert.Equal("Only for weekend", Text(Page + "_btnPlay/Text"));
                Assert.False(Shown(Page + "_buyCandy"));
                Assert.Equal(2, Data.Inventory.Candies);
                Assert.Equal("UIScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                Assert.Empty(Host.Exceptions);
                return;
            }
            // No candy: the candy popup opens and no run starts.
            Data.Inventory.Candies = 0;
            Click(Page + "_btnPlay");
            Assert.True(Shown(Page + "_buyCandy"));
            Assert.Equal("UIScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

            // A candy a run. The Halloween levels are one short level here, whose enemies hold fire.
            Data.Inventory.Candies = 2;
            var level = ScriptableObject.CreateInstance<LevelData>();
            JsonUtility.FromJsonOverwrite(ShortLevel, level);
            // Replaces the endless levels for this run. Reload in the finally block puts the real
            // list back even if an assertion throws.
            Service<EndlessLevelService>.Instance.Levels = new System.Collections.Generic.List<LevelData> { level };
            HalloweenModeController mode;
            try
            {
                Click(Page + "_btnPlay");
                Host.Run(2f);
                // One candy is spent as the run starts: 2 becomes 1.
                Assert.Equal(1, Data.Inventory.Candies);
                Assert.Equal("InGameScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                mode = Singleton<HalloweenModeController>.Instance;
                // Steps up to sixty seconds until the first wave has been counted.
                for (int i = 0; i < 60 && mode.waves < 1; i++) Host.Run(1f);
            }
            finally
            {
                Service<EndlessLevelService>.Instance.Reload();
            }
            Assert.True(mode.waves >= 1);
            // The last kills' effects end before the next round comes in.
            Host.Run(2f);
            int rounds = mode.waves;
            int small = mode.halloweenItems[(int)HalloweenItemType.SmallPumpkin];
            // Each counted round has yielded one small pumpkin, so the two counts match.
            Assert.Equal(rounds, small);

            // The ship is lost: the popup adds the run's pumpkins to the inventory.
            PlayerController.Instance.onPlayerHitBullet.Invoke();
            Host.Step(Scenes.Frame);
            const string popup = "UIManager/PopupPage/_halloweenPopup";
            Assert.True(Shown(popup));
            // The popup's round label and pumpkin counter read the run's values, which were added
            // to the inventory at this point.
            Assert.Equal("ROUND: " + rounds, Text(popup + "/_txtWave"));
            Assert.Equal(small.ToString(), Text(popup + "/BG/PumpkinList/Pumpkin0/txtNumber"));
            Assert.Equal(small, Data.Inventory.HalloweenItems[(int)HalloweenItemType.SmallPumpkin]);
            // Both the best and last-played rounds are set to this run's count.
            Assert.Equal(rounds, Data.PlayerInfo.halloweenBestWave);
            Assert.Equal(rounds, Data.PlayerInfo.halloweenLastPlay);

            // The claim returns to the Halloween page.
            Click(popup + "/_btnClaim");
            Host.Run(3f);
            Assert.Equal("UIScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // The Halloween page is on top of the UI page stack, so the claim returns to it rather
            // than to the home page.
            Assert.Same(UIManager.Instance.HalloweenPage, UIManagerStatic.PageStack.Peek());
            Assert.Equal("ROUND " + rounds, Text(Page + "_txtLastPlay"));
            Assert.Empty(Host.Exceptions);
        }
    }
}
