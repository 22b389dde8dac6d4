/*
 * Drives the menu's reward pages as a player would: PointerInput clicks objects found by their
 * scene path, Host.Run and Host.Step advance simulated time and frames, and the tests compare
 * gold, gems and fuel before and after each action. Countdowns are cut to a one-second MaxTime and
 * waited out with a real Thread.Sleep. Scenes.StartUI(true) opens each test as a new player and
 * StartUI(false) reopens from the save. Every test ends by asserting that Host.Exceptions stayed
 * empty.
 */
using System;
using System.Threading;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The reward pages that announce what they give (UIManager.Announce): the lucky spin, the
    /// treasure chests and the daily reward. They join when PopupAnnounce (and ProfilePage, that
    /// the chest's claim refreshes) build and UIManager holds SpinPage, TreasurePage,
    /// DailyRewardPage, Announce and ProfilePage (checked against a stand-in popup until then).
    /// </summary>
    public class RewardsPagesTests
    {
        /// <summary>
        /// Resolves a slash-separated scene path such as "UIManager/SpinPage/Wheel1Rect" through
        /// Host.FindPath.
        /// </summary>
        static GameObject At(string path)
        {
            return Host.FindPath(path);
        }

        /// <summary>
        /// Maps a reward type to the matching balance, and any type other than Gem or Fuel reads
        /// Gold.
        /// </summary>
        static int Currency(PlayerInfo info, TypeReward type)
        {
            return type == TypeReward.Gem ? info.Gem : type == TypeReward.Fuel ? info.Fuel : info.Gold;
        }

        [Fact]
        public void AFreeSpinPaysWhereTheWheelStopsOnceADay()
        {
            Scenes.StartUI(true);
            PlayerInfo info = MonoService<GameData>.Instance.PlayerInfo;
            var items = MonoService<GameData>.Instance.SpinData.Items;
            UIManager.Instance.SpinPage.ShowPage();
            Host.Step(Scenes.Frame);
            // The wheel gets one child face per spin item, so the number of faces must match the
            // data.
            Assert.Equal(items.Count, At("UIManager/SpinPage/Wheel1Rect").transform.childCount);
            int[] before = { info.Gold, info.Gem, info.Fuel };
            Assert.True(PointerInput.Click(At("UIManager/SpinPage/BtaSpinAvailable")));
            // 7.5 seconds of simulated time lets the wheel finish turning before the test reads
            // its resting angle.
            Host.Run(7.5f);
            // The item at the top of the wheel and the multiplier under the pointer.
            int index = Mathf.RoundToInt(At("UIManager/SpinPage/Wheel1Rect").transform.eulerAngles.z / (360 / items.Count)) % items.Count;
            // The second wheel has three 120° sectors: 240° gives 2 % 3 + 1 = 3, and both 0° and
            // 360° give a multiplier of 1.
            int multi = Mathf.RoundToInt(At("UIManager/SpinPage/Wheel2Rect").transform.eulerAngles.z / 120f) % 3 + 1;
            SpinItem won = items[index];
            // before is ordered gold, gem, fuel, so indexing it by (int)TypeReward expects those
            // types to be 0, 1 and 2. The payout is the item's Number times the multiplier.
            Assert.Equal(before[(int)won.TypeReward] + won.Number * multi, Currency(info, won.TypeReward));
            Assert.True(UIManager.Instance.Announce.gameObject.activeSelf);

            // A second free spin the same day does not turn the wheel.
            int gold = info.Gold, gem = info.Gem, fuel = info.Fuel;
            PointerInput.Click(At("UIManager/SpinPage/BtaSpinAvailable"));
            Host.Run(7.5f);
            // xUnit compares the two arrays element by element, so any change to gold, gems or
            // fuel fails the check.
            Assert.Equal(new[] { gold, gem, fuel }, new[] { info.Gold, info.Gem, info.Fuel });
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ARankWithSpinRewardsTurnsAWheelOfItsSpecialItems()
        {
            Scenes.StartUI(true);
            PlayerInfo info = MonoService<GameData>.Instance.PlayerInfo;
            // The 500 LP change the wheel for this test: it is read from SpinData.ItemSpecial
            // instead of Items.
            info.AddLP(500);
            var items = MonoService<GameData>.Instance.SpinData.ItemSpecial;
            UIManager.Instance.SpinPage.ShowPage();
            Host.Step(Scenes.Frame);
            int[] before = { info.Gold, info.Gem, info.Fuel };
            Assert.True(PointerInput.Click(At("UIManager/SpinPage/BtaSpinAvailable")));
            Host.Run(7.5f);
            // The face at the top shows the item paid.
            Transform wheel = At("UIManager/SpinPage/Wheel1Rect").transform;
            int index = Mathf.RoundToInt(wheel.eulerAngles.z / (360 / items.Count)) % items.Count;
            int multi = Mathf.RoundToInt(At("UIManager/SpinPage/Wheel2Rect").transform.eulerAngles.z / 120f) % 3 + 1;
            // Checks that the faces were relabelled: the Value text on the face at the winning
            // index shows that special item's Number.
            Assert.Equal(items[index].Number.ToString(), wheel.GetChild(index).Find("Value").GetComponent<Text>().text);
            Assert.Equal(before[(int)items[index].TypeReward] + items[index].Number * multi, Currency(info, items[index].TypeReward));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheMenuMadeAgainAfterALevelStillTurnsTheFreeSpin()
        {
            Scenes.StartUI(true);
            UIManager.Instance.SpinPage.ShowPage();
            Host.Step(Scenes.Frame);
            // Back from a level, the menu is made again with its pages.
            Host.LoadSceneNow("UIScene");
            Host.Step(Scenes.Frame);
            UIManager.Instance.SpinPage.ShowPage();
            Host.Step(Scenes.Frame);
            Assert.True(PointerInput.Click(At("UIManager/SpinPage/BtaSpinAvailable")));
            Host.Run(7.5f);
            Assert.True(UIManager.Instance.Announce.gameObject.activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheSpinBadgeFollowsTheFreeAndVideoSpins()
        {
            Scenes.StartUI(true);
            // A one-second cooldown for the video spin lets the test watch the badge come back.
            MonoService<CountDownController>.Instance.CountDownVideo.MaxTime = 1;
            UIManager.Instance.SpinPage.ShowPage();
            Host.Step(Scenes.Frame);
            Assert.True(UIManager.Instance.HomePage.NotifiSpin.activeSelf);
            PointerInput.Click(At("UIManager/SpinPage/BtaSpinAvailable"));
            Host.Run(7.5f);
            // The video spin is still there.
            Assert.True(UIManager.Instance.HomePage.NotifiSpin.activeSelf);
            Assert.True(PointerInput.Click(At("UIManager/SpinPage/BtaVideo")));
            // Starting the video spin leaves no spin available, so the badge goes off at once.
            Assert.False(UIManager.Instance.HomePage.NotifiSpin.activeSelf);
            Host.Run(7.5f);
            // Sleeping past the one-second cooldown and stepping a frame brings back the video
            // spin, and with it the badge.
            Thread.Sleep(1100);
            Host.Step(Scenes.Frame);
            Assert.True(UIManager.Instance.HomePage.NotifiSpin.activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AChestOpenedAndClaimedAddsItsRolls()
        {
            Scenes.StartUI(true);
            GameData data = MonoService<GameData>.Instance;
            // Two Good chests let the test open and claim twice in a row.
            data.Inventory.AddTreasure(TreasureType.Good, 2);
            UIManager.Instance.TreasurePage.ShowPage();
            Host.Step(Scenes.Frame);
            // The claim button stays hidden until a chest has been opened and its cards shown.
            Assert.False(UIManager.Instance.TreasurePage.BtnClaim.gameObject.activeSelf);
            Assert.True(PointerInput.Click(At("UIManager/TreasurePage/CellSet/Good/_btnTreasure")));
            Assert.Equal(TreasureType.Good, UIManager.Instance.TreasurePage.selectedType);
            // The played list of the sound source records each clip played, so counting OpenBox
            // clips now lets the last check look only at this test's two openings.
            var sounds = SoundController.Instance.transform.Find("_soundSource").GetComponent<AudioSource>().played;
            int opened = sounds.FindAll(c => c == SoundController.Instance.OpenBox.Clip).Count;
            int cards = data.Inventory.Cards.Count;
            int[] before = { data.PlayerInfo.Gold, data.PlayerInfo.Gem, data.PlayerInfo.Fuel };
            Assert.True(PointerInput.Click(At("UIManager/TreasurePage/_btnOpen")));
            // Opening takes one chest at once, leaving 1 of the 2.
            Assert.Equal(1, data.Inventory.Treasures[(int)TreasureType.Good].num);
            Assert.True(UIManager.Instance.TreasurePage.openedPanel.activeSelf);
            // Five slots: each a card, or coins, gems or fuel kept until the claim.
            int[] won = new int[3];
            int newCards = 0;
            TreasureInfor infor = data.TreasureData.lsTreasureInfor[(int)TreasureType.Good];
            // A slot whose level label shows holds a card, added at the opening. Any other slot
            // pays the TreasureInfor amount picked by its currency index 0, 1 or 2 as coins, gems
            // or fuel, so two coin slots with a CoinEarned of 50 make won[0] equal 100.
            foreach (var slot in UIManager.Instance.TreasurePage.arrEarnedCard)
            {
                if (slot.level.gameObject.activeSelf) newCards++;
                else won[(int)slot.currency] += new[] { infor.CoinEarned, infor.GemEarned, infor.FuelEarned }[(int)slot.currency];
            }
            Assert.Equal(cards + newCards, data.Inventory.Cards.Count);
            // Cards are counted straight away, but gold stays as it was until the claim.
            Assert.Equal(before[0], data.PlayerInfo.Gold);
            // 1.2 seconds lets the opening animation reach the opened effect.
            Host.Run(1.2f);
            Assert.True(UIManager.Instance.TreasurePage.openedEffect.activeSelf);

            // The show-card animation brings the claim button up.
            Assert.True(PointerInput.Click(UIManager.Instance.TreasurePage.BtnClaim.gameObject));
            Assert.Equal(before[0] + won[0], data.PlayerInfo.Gold);
            Assert.Equal(before[1] + won[1], data.PlayerInfo.Gem);
            Assert.Equal(before[2] + won[2], data.PlayerInfo.Fuel);
            Assert.False(UIManager.Instance.TreasurePage.openedPanel.activeSelf);

            // The second chest in a row is claimed too.
            PointerInput.Click(At("UIManager/TreasurePage/_btnOpen"));
            Host.Run(1.2f);
            Assert.True(PointerInput.Click(UIManager.Instance.TreasurePage.BtnClaim.gameObject));
            // The second claim spends the last chest.
            Assert.Equal(0, data.Inventory.Treasures[(int)TreasureType.Good].num);
            Assert.False(UIManager.Instance.TreasurePage.openedPanel.activeSelf);
            // Each chest's opening sounded once.
            Assert.Equal(opened + 2, sounds.FindAll(c => c == SoundController.Instance.OpenBox.Clip).Count);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ChestsAreBoughtWithGemsAndNotWithoutThem()
        {
            Scenes.StartUI(true);
            GameData data = MonoService<GameData>.Instance;
            UIManager.Instance.TreasurePage.ShowPage();
            Host.Step(Scenes.Frame);
            PointerInput.Click(At("UIManager/TreasurePage/CellSet/Bad/_btnTreasure"));
            int price = data.TreasureData.lsTreasureInfor[(int)TreasureType.Bad].price;
            // One gem short: the buy click is handled but spends nothing and adds no chest, and
            // the announce popup opens.
            data.PlayerInfo.Gem = price - 1;
            Assert.True(PointerInput.Click(At("UIManager/TreasurePage/_btnBuy")));
            Assert.Equal(price - 1, data.PlayerInfo.Gem);
            // The free chest only.
            Assert.Equal(1, data.Inventory.Treasures[(int)TreasureType.Bad].num);
            Assert.True(UIManager.Instance.Announce.gameObject.activeSelf);

            // Exactly the price is enough, and it brings the balance down to zero.
            data.PlayerInfo.Gem = price;
            PointerInput.Click(At("UIManager/TreasurePage/_btnBuy"));
            Assert.Equal(0, data.PlayerInfo.Gem);
            Assert.Equal(2, data.Inventory.Treasures[(int)TreasureType.Bad].num);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheFreeChestIsOpenedAndComesBackAfterItsTimer()
        {
            Scenes.StartUI(true);
            GameData data = MonoService<GameData>.Instance;
            // A one-second box countdown makes the free chest come back within the test.
            MonoService<CountDownController>.Instance.CountDownBox.MaxTime = 1;
            // A new player holds the free chest.
            UIManager.Instance.TreasurePage.ShowPage();
            Host.Step(Scenes.Frame);
            // The first cell, selected at the start, shows its own price.
            Assert.Equal(PriceShower.ShowPrice(data.TreasureData.lsTreasureInfor[(int)UIManager.Instance.TreasurePage.selectedType].price),
                UIManager.Instance.TreasurePage.txtPrice.text);
            // The Bad cell's timer label reads Free while its free chest waits to be opened.
            Assert.Equal("Free", At("UIManager/TreasurePage/CellSet/Bad/_txtTime").GetComponent<Text>().text);
            PointerInput.Click(At("UIManager/TreasurePage/CellSet/Bad/_btnTreasure"));
            PointerInput.Click(At("UIManager/TreasurePage/_btnOpen"));
            // IsOpenedFree is 1 while the free chest's timer runs, and goes back to 0 once the
            // timer has ended.
            Assert.Equal(1, UIManager.Instance.TreasurePage.IsOpenedFree);
            Assert.False(MonoService<CountDownController>.Instance.CountDownBox.Done);
            // The test sleeps past the countdown's one second and steps a frame for it to end.
            Thread.Sleep(1100);
            Host.Step(Scenes.Frame);
            // The timer's chest is the free cell's own kind.
            Assert.Equal(1, data.Inventory.Treasures[(int)TreasureType.Bad].num);
            Assert.Equal(0, UIManager.Instance.TreasurePage.IsOpenedFree);
            Assert.Equal("Free", At("UIManager/TreasurePage/CellSet/Bad/_txtTime").GetComponent<Text>().text);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void OnlyNormalChestsCountForTheNormalChestAchievement()
        {
            Scenes.StartUI(true);
            // One Normal chest is added next to the Bad chest that a new player holds.
            MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Normal, 1);
            var quests = QuestController.Instance;
            QuestProgress normal = quests.AchievementProgress[quests.AchievementData.Achievement.FindIndex(a => a.Type == QuestType.OpenBox)];
            UIManager.Instance.TreasurePage.ShowPage();
            Host.Step(Scenes.Frame);
            PointerInput.Click(At("UIManager/TreasurePage/CellSet/Bad/_btnTreasure"));
            PointerInput.Click(At("UIManager/TreasurePage/_btnOpen"));
            Host.Run(1.2f);
            PointerInput.Click(UIManager.Instance.TreasurePage.BtnClaim.gameObject);
            // The Bad chest, opened and claimed, leaves the OpenBox achievement at 0.
            Assert.Equal(0, normal.Num);
            PointerInput.Click(At("UIManager/TreasurePage/CellSet/Normal/_btnTreasure"));
            PointerInput.Click(At("UIManager/TreasurePage/_btnOpen"));
            // The Normal chest counts when it is opened, before any claim.
            Assert.Equal(1, normal.Num);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheDaysRewardIsClaimedOnceAndTheCalendarMovesOn()
        {
            Scenes.StartUI(true);
            GameData data = MonoService<GameData>.Instance;
            // Reward amounts are loaded straight from the Datas/DailyRewardData asset, and the
            // checks take day 1 as a gold reward and day 2 as fuel.
            var rewards = Resources.Load<DailyRewardData>("Datas/DailyRewardData").Rewards;
            int gold = data.PlayerInfo.Gold;
            Assert.True(PointerInput.Click(At("UIManager/HomePage/BtnDailyReward")));
            Host.Step(Scenes.Frame);
            Assert.Equal("Day 1", At("UIManager/DailyRewardPage/_txtDay").GetComponent<Text>().text);
            Assert.True(PointerInput.Click(At("UIManager/DailyRewardPage/_btnClaim")));
            Assert.Equal(gold + rewards[0].Number, data.PlayerInfo.Gold);
            // The announce's Back closes the calendar too.
            Assert.True(PointerInput.Click(At("UIManager/Announce/RewardAnnounce/BackButton")));
            Host.Step(Scenes.Frame);
            Assert.False(UIManager.Instance.DailyRewardPage.gameObject.activeSelf);
            Assert.True(UIManager.Instance.HomePage.gameObject.activeSelf);
            // A second claim the same day is refused.
            Assert.False(At("UIManager/DailyRewardPage/_btnClaim").activeSelf);
            // Calling Claim directly, without the hidden button, still pays nothing.
            UIManager.Instance.DailyRewardPage.Claim();
            Assert.Equal(gold + rewards[0].Number, data.PlayerInfo.Gold);
            Scenes.StartUI(false);
            // The claim is still in force after a restart on the same day, so CheckCurDay returns
            // false.
            Assert.False(MonoService<GameData>.Instance.DailyRewardInfor.CheckCurDay());

            // The claim was yesterday: the next start is on day 2.
            PlayerPrefs.SetString("DRCurDay", DateTime.Now.AddDays(-1).ToShortDateString());
            Scenes.StartUI(false);
            // StartUI makes the GameData service again, so data is fetched again before reading
            // fuel.
            data = MonoService<GameData>.Instance;
            int fuel = data.PlayerInfo.Fuel;
            UIManager.Instance.DailyRewardPage.ShowPage();
            Host.Step(Scenes.Frame);
            Assert.Equal("Day 2", At("UIManager/DailyRewardPage/_txtDay").GetComponent<Text>().text);
            Assert.True(PointerInput.Click(At("UIManager/DailyRewardPage/_btnClaim")));
            Assert.Equal(fuel + rewards[1].Number, data.PlayerInfo.Fuel);
            Assert.Empty(Host.Exceptions);
        }
    }
}
