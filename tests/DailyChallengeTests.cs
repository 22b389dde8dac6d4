/*
 * Checks the daily challenge. It covers the day's levels, picked from each challenge's list and
 * kept across a restart on the same day, and a won challenge marked done and paid in tickets. It
 * also covers the ticket shop and its back handling. OpenPage saves the player's level, adds
 * tickets, and restarts the UI with false so the saved state is read. It then opens the page from
 * the map's mode picker. The win test swaps the challenge's level for ShortLevel in LevelService
 * for the run and removes it in finally, so other tests never get the short level.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DailyChallengeTests
    {
        const string Page = "UIManager/DailyChallengePage/";

        // One wave: two enemies fly in along path 0 to the column above the ship, and hold fire.
        const string ShortLevel = @"{""CombatPower"":100,""CoinReward"":300,""ReFightCoinReward"":100,
""Waves"":[{""WaveType"":""Enemy"",""IsTeam"":true,""IdleType"":""StayAndJump"",""TimeMove"":1,
 ""Enemies"":[{""Rows"":[{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":0}]},
  {""Rows"":[{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":0}]}],
 ""Paths"":[{""Index"":0,""MoveSpeed"":5,""Distance"":0.2,""Cells"":[{""Row"":0,""Coll"":3},{""Row"":1,""Coll"":3}]}],
 ""FireRate"":0,""NumEnemyAttack"":0,""Items"":{""NumEnemiesCanHaveItem"":0}}]}";

        static GameData Data => MonoService<GameData>.Instance;

        static void Click(string path)
        {
            PointerInput.Click(Host.FindPath(path));
            // Each click is followed by one frame, so the page reacts before the next lookup.
            Host.Step(Scenes.Frame);
        }

        /// A player who has reached level 3, on the daily challenge page as the level map's mode
        /// picker opens it.
        static void OpenPage(int tickets = 0)
        {
            Scenes.StartUI(true);
            Data.PlayerInfo.CurrentLevel = 2;
            // The level is saved before the restart with false, which keeps saved data. That lets
            // the mode picker and page see it.
            Data.PlayerInfo.SaveData();
            Data.Inventory.AddExTicket(tickets);
            Scenes.StartUI(false);
            UIManager.Instance.SelectLevelPage.ShowPage();
            Host.Step(Scenes.Frame);
            Click("UIManager/SelectLevelPage/ModePlayUI/_btnDailyChallenge");
            Host.Run(0.5f);
            Assert.Same(UIManager.Instance.DailyChallengePage, UIManagerStatic.PageStack.Peek());
        }

        [Fact]
        public void TheDaysLevelsArePickedOnceADayFromEachChallengesList()
        {
            Scenes.StartUI(true);
            var infor = Data.DailyChallengeSaver.DailyInfor;
            // There is one picked entry per challenge, each level comes from that challenge's own
            // Lvls list, and none is done yet.
            Assert.Equal(Data.DailyChallengeData.LsChallenge.Count, infor.Count);
            for (int i = 0; i < infor.Count; i++)
            {
                Assert.Contains(infor[i].Lvl, Data.DailyChallengeData.LsChallenge[i].Lvls);
                Assert.False(infor[i].IsDone);
            }
            int first = infor[0].Lvl;
            // The entry is marked done and saved, then the UI is restarted without a wipe. Both
            // the level and the done flag must come back.
            infor[0].IsDone = true;
            Data.DailyChallengeSaver.SaveData();
            // The same day: the levels and their progress are kept.
            Scenes.StartUI(false);
            Assert.Equal(first, Data.DailyChallengeSaver.DailyInfor[0].Lvl);
            Assert.True(Data.DailyChallengeSaver.DailyInfor[0].IsDone);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AChallengeWonIsMarkedDoneAndPaysItsTickets()
        {
            OpenPage();
            int lvl = Data.DailyChallengeSaver.DailyInfor[0].Lvl;
            Assert.Equal("Level " + lvl, Host.FindPath(Page + "Challenges/Challenge0/_txtName").GetComponent<Text>().text);
            Assert.Equal(Data.DailyChallengeData.LsChallenge[0].Reward.ToString(),
                Host.FindPath(Page + "Challenges/Challenge0/_txtRewardNum").GetComponent<Text>().text);

            // Play opens the start page on the challenge's level.
            Click(Page + "Challenges/Challenge0/_btnPlay");
            Host.Run(1f);
            var state = Service<GamePlayState>.Instance;
            // CurrentLevelSelect is zero-based, so the challenge's level lvl is selected as lvl -
            // 1.
            Assert.Equal(lvl - 1, state.CurrentLevelSelect);
            Assert.Same(UIManager.Instance.StartPage, UIManagerStatic.PageStack.Peek());

            // The challenge's level is the short level above for this run.
            var data = ScriptableObject.CreateInstance<LevelData>();
            JsonUtility.FromJsonOverwrite(ShortLevel, data);
            // LevelData is keyed by the zero-based level index. Putting the short level at lvl - 1
            // makes this run a single wave.
            Service<LevelService>.Instance.LevelData[lvl - 1] = data;
            try
            {
                UIManager.Instance.StartPage.ItemPage.PlayGame();
                Host.Run(14f);
            }
            finally
            {
                Service<LevelService>.Instance.LevelData.Remove(lvl - 1);
            }
            Assert.True(Host.FindPath("UIManager/PopupPage/_winPopup").activeInHierarchy);
            Assert.True(Data.DailyChallengeSaver.DailyInfor[0].IsDone);
            // OpenPage added no tickets here, so the ticket count equals exactly this challenge's
            // reward.
            Assert.Equal(Data.DailyChallengeData.LsChallenge[0].Reward, Data.Inventory.DailyChallengeExTicket);

            // Saved: the page shows it done, without its play set.
            PlayerPrefs.Reload();
            Scenes.StartUI(false);
            UIManager.Instance.DailyChallengePage.ShowPage();
            Host.Run(0.5f);
            Assert.True(Host.FindPath(Page + "Challenges/Challenge0/_conpleteIcon").activeSelf);
            Assert.False(Host.FindPath(Page + "Challenges/Challenge0/_playSet").activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheTicketShopSpendsTicketsAndRefusesWhenShort()
        {
            var reward = Resources.Load<DailyChallengeData>("Datas/DailyChallengeData").Rewards[0];
            // Starting with Needed + 1 tickets means one buy leaves exactly 1, too few for a
            // second buy.
            OpenPage(reward.Needed + 1);
            int gold = Data.PlayerInfo.Gold;
            Click(Page + "_btnOpenShop");
            Assert.True(Host.FindPath(Page + "Shop").activeInHierarchy);
            Host.Step(Scenes.Frame);
            const string item = "UIManager/DailyChallengePage/Shop/Viewport/Content/ShopItem/";
            Assert.Equal(reward.Needed.ToString(), Host.FindPath(item + "_txtNeeded").GetComponent<Text>().text);

            Click(item + "_btnBuy");
            Assert.Equal(gold + reward.Number, Data.PlayerInfo.Gold);
            Assert.Equal(1, Data.Inventory.DailyChallengeExTicket);
            Host.Run(1f);
            Assert.Equal("1", Host.FindPath(Page + "_exTicketNum").GetComponent<Text>().text);

            // One ticket left: the buy spends nothing and gives nothing (the item shows as can't-buy).
            Click(item + "_btnBuy");
            Assert.Equal(gold + reward.Number, Data.PlayerInfo.Gold);
            Assert.Equal(1, Data.Inventory.DailyChallengeExTicket);
            // The buy button switches to the gray sprite when the tickets no longer cover the
            // item.
            Assert.Same(DataConfig.Instance.BtnDeactiveGray, Host.FindPath(item + "_btnBuy").GetComponent<Image>().sprite);

            // Back closes the shop first, then the page.
            UIManager.Instance.DailyChallengePage.HideToBackToPrePage();
            Assert.False(Host.FindPath(Page + "Shop").activeSelf);
            Assert.True(UIManager.Instance.DailyChallengePage.gameObject.activeSelf);
            Assert.Empty(Host.Exceptions);
        }
    }
}
