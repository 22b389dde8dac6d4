/*
 * Plays the give-away video, the New Year pigs, the level map's free gold, the fuel refill and the
 * storage badge after a win, checking balances before and after. Objects are clicked by scene
 * path, simulated time moves with Host.Run and Host.Step, and countdowns are cut to one second and
 * waited out with Thread.Sleep.
 */
using System.Threading;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rewards that wait on no announce popup: the give-away video, the New Year pigs and the
    /// free gold counters of the level map.
    /// </summary>
    public class RewardsTests
    {
        /// <summary>
        /// Resolves a slash-separated scene path through Host.FindPath.
        /// </summary>
        static GameObject At(string path)
        {
            return Host.FindPath(path);
        }

        [Fact]
        public void AVideoGivesTheShuffledRewardOnClaim()
        {
            Scenes.StartUI(true);
            PlayerInfo info = MonoService<GameData>.Instance.PlayerInfo;
            int gold = info.Gold, gem = info.Gem;
            Assert.True(PointerInput.Click(At("UIManager/HomePage/BtnWatchAds")));
            // No claim before the video; the watch button plays it.
            Assert.False(PointerInput.Click(At("UIManager/GiveAwayPopup/WatchAds/_btnClaim")));
            Assert.True(PointerInput.Click(At("UIManager/GiveAwayPopup/WatchAds/_reward")));
            Host.Run(1f);
            // The icons shuffle; the claim button waits for the reward.
            Assert.False(At("UIManager/GiveAwayPopup/WatchAds/_btnClaim").activeSelf);
            // By 3.5 seconds in all the shuffle has settled on Result, and the earned text shows
            // its Number.
            Host.Run(2.5f);
            var result = At("UIManager/GiveAwayPopup/WatchAds/_reward").GetComponent<GetRewardByAds>().Result;
            Assert.Equal(result.Number.ToString(), At("UIManager/GiveAwayPopup/WatchAds/_txtEarnedNum").GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(PointerInput.Click(At("UIManager/GiveAwayPopup/WatchAds/_btnClaim")));
            Host.Run(0.5f);
            // Only Coin and Gem results change these balances, and any other type leaves both as
            // they were.
            Assert.Equal(gold + (result.Type == AllRewardType.Coin ? result.Number : 0), info.Gold);
            Assert.Equal(gem + (result.Type == AllRewardType.Gem ? result.Number : 0), info.Gem);
            Assert.False(UIManager.Instance.GiveAwayPopup.gameObject.activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void OnePigIsSmashedADayAndItsGiftClaimed()
        {
            Scenes.StartUI(true);
            GameData data = MonoService<GameData>.Instance;
            int gold = data.PlayerInfo.Gold, gem = data.PlayerInfo.Gem, cards = data.Inventory.Cards.Count;
            Assert.True(PointerInput.Click(At("UIManager/HomePage/BtnNewYear")));
            Host.Step(Scenes.Frame);
            var pigs = At("UIManager/GiveAwayPopup/NewYearPopup/_pigSet").GetComponentsInChildren<GiveAwayNYPig>();
            // One pig is laid out for each New Year gift in the data.
            Assert.Equal(data.NewYearData.Gifts.Count, pigs.Length);
            // The pigs count days by the daily reward's: none is smashed before today's reward is claimed.
            PointerInput.Click(pigs[0].transform.Find("_btnSmash").gameObject);
            // -1 in NewYearGiftPosId marks a pig not yet smashed.
            Assert.Equal(-1, data.GiveAwaySaver.NewYearGiftPosId[0]);
            // Marking today's daily reward as claimed lets the day's pig be smashed.
            data.DailyRewardInfor.SetClaimed();
            Assert.True(PointerInput.Click(pigs[0].transform.Find("_btnSmash").gameObject));
            Host.Run(1.2f);
            Assert.True(At("UIManager/GiveAwayPopup/NewYearPopup/_smashedPig/_openEffect").activeSelf);
            // Smashing stores the gift the pig gave as an index into NewYearData.Gifts.
            int pos = data.GiveAwaySaver.NewYearGiftPosId[0];
            NewYearGift gift = data.NewYearData.Gifts[pos];

            // A second pig the same day stays whole.
            PointerInput.Click(pigs[1].transform.Find("_btnSmash").gameObject);
            Assert.Equal(-1, data.GiveAwaySaver.NewYearGiftPosId[1]);

            Assert.True(PointerInput.Click(At("UIManager/GiveAwayPopup/NewYearPopup/_smashedPig/_btnClaim")));
            Host.Run(0.5f);
            Assert.Equal(gold + (gift.Type == AllRewardType.Gold ? gift.Number : 0), data.PlayerInfo.Gold);
            Assert.Equal(gem + (gift.Type == AllRewardType.Gem ? gift.Number : 0), data.PlayerInfo.Gem);
            // A Card gift adds one card. The SkipEndless check compares the count with Number
            // alone, so it holds only for a player who starts with none.
            Assert.Equal(cards + (gift.Type == AllRewardType.Card ? 1 : 0), data.Inventory.Cards.Count);
            if (gift.Type == AllRewardType.SkipEndless)
                Assert.Equal(gift.Number, data.PlayerInfo.PLayerEndlessInfor.SkipItemNumber[gift.ExtendId]);
            Assert.False(UIManager.Instance.GiveAwayPopup.gameObject.activeSelf);

            // The next start shows the smashed pig smashed.
            Scenes.StartUI(false);
            // The stored gift index survives the restart.
            Assert.Equal(pos, MonoService<GameData>.Instance.GiveAwaySaver.NewYearGiftPosId[0]);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void FreeGoldGrowsByVideoUpToTheDaysLimit()
        {
            Scenes.StartUI(true);
            var info = MonoService<GameData>.Instance.PlayerInfo;
            LocalCountDownForCurrency counter = MonoService<CountDownController>.Instance.CountDownFreeGold;
            // The free-gold counter's sub countdown is cut to one second so each round of the loop
            // can wait it out.
            counter.transform.Find("_counterSub").GetComponent<LocalCountDown>().MaxTime = 1;
            UIManager.Instance.SelectLevelPage.ShowPage();
            Host.Run(1f);
            var button = At("UIManager/SelectLevelPage/ButtonVideo");
            var shown = At("UIManager/SelectLevelPage/ButtonVideo/_numberFree").GetComponent<UnityEngine.UI.Text>();
            // The button shows the first NumberItem entry, and each round reads its amount back
            // from this text: "+50" parses to 50, since int.Parse accepts a leading sign.
            Assert.Equal("+" + counter.NumberItem[0], shown.text);
            // One round runs for each NumberItem entry, so the loop uses up the day's videos; with
            // three entries the button must show three times.
            for (int video = 0; video < counter.NumberItem.Length; video++)
            {
                // The button shows while a video may be watched, with the gold it gives.
                Assert.True(button.activeSelf);
                int gold = info.Gold + int.Parse(shown.text);
                Assert.True(PointerInput.Click(button));
                Host.Run(0.5f);
                Assert.Equal(gold, info.Gold);
                Assert.False(button.activeSelf);
                Assert.False(shown.gameObject.activeInHierarchy);
                // Once until the next video.
                UIManager.Instance.SelectLevelPage.BtnAddFree();
                Host.Run(0.5f);
                Assert.Equal(gold, info.Gold);
                // Real time passes the one-second sub countdown so that the next video becomes
                // available.
                Thread.Sleep(1100);
                Host.Step(Scenes.Frame);
            }
            // The day's videos are used up.
            Assert.False(button.activeSelf);
            Assert.False(counter.CanWatch);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AFailedGoldVideoIsUndoneAndOnlyTheFirstStopsTheDay()
        {
            Scenes.StartUI(true);
            LocalCountDownForCurrency counter = MonoService<CountDownController>.Instance.CountDownFreeGold;
            // StartCount sets the counter running, so IsFinish is false.
            counter.StartCount();
            Assert.False(counter.IsFinish);
            // The first video fails: the day it started is given back.
            counter.Cancel();
            Assert.True(counter.IsFinish);
            // A second video fails: the day the first began goes on.
            counter.StartCount();
            counter.StartCount();
            counter.Cancel();
            Assert.False(counter.IsFinish);
        }

        [Fact]
        public void FuelRefillsByItsStepWhenItsCountdownEndsUpToAFullTank()
        {
            Scenes.StartUI(true);
            var player = MonoService<GameData>.Instance.PlayerInfo;
            var fuel = MonoService<CountDownController>.Instance.CountDownFuel;
            fuel.MaxTime = 1;
            // From the full tank of 30 that the later check reaches, using 29 leaves 1 and starts
            // the refill countdown.
            Assert.True(player.UseFuel(29));
            Host.Step(Scenes.Frame);
            Assert.False(fuel.Done);
            System.Threading.Thread.Sleep(1100);
            Host.Step(Scenes.Frame);
            // One ended countdown adds a single step: 1 + 1 = 2.
            Assert.Equal(2, player.Fuel);

            // Adding 28 fills the tank to 30 at once, and the countdown that was running then ends
            // without going past the full tank.
            player.AddFuel(28);
            System.Threading.Thread.Sleep(1100);
            Host.Step(Scenes.Frame);
            // A second frame is stepped so the checks do not depend on the refill and the
            // countdown's Done flag being updated in the same frame.
            Host.Step(Scenes.Frame);
            Assert.Equal(30, player.Fuel);
            Assert.True(fuel.Done);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void FuelDueWhileTheGameWasClosedIsThereAtTheNextStart()
        {
            Scenes.StartUI(true);
            MonoService<CountDownController>.Instance.CountDownFuel.MaxTime = 1;
            // 30 − 3 leaves 27. The sleep runs past one refill before the next start, and that
            // start adds the one step to give 28.
            Assert.True(MonoService<GameData>.Instance.PlayerInfo.UseFuel(3));
            Host.Step(Scenes.Frame);
            Thread.Sleep(1100);
            Scenes.StartUI(false);
            Assert.Equal(28, MonoService<GameData>.Instance.PlayerInfo.Fuel);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheGiveAwayOffersFuelAndRevealsTheIconOfItsReward()
        {
            Scenes.StartUI(true);
            UIManager.Instance.GiveAwayPopup.ShowPage();
            Host.Step(Scenes.Frame);
            var reward = At("UIManager/GiveAwayPopup/WatchAds/_reward").GetComponent<GetRewardByAds>();
            var fuel = reward.Infors.Find(infor => infor.Type == AllRewardType.Fuel);
            // The offer shows the Fuel entry's range from the reward's Infors as "MinNumber -
            // MaxNumber".
            Assert.Equal(fuel.MinNumber + " - " + fuel.MaxNumber, At("UIManager/GiveAwayPopup/WatchAds/_txtFuelNum").GetComponent<UnityEngine.UI.Text>().text);
            // WatchAds is called directly, and 3.5 seconds covers the shuffle as in the video
            // test.
            reward.WatchAds();
            Host.Run(3.5f);
            Assert.NotNull(reward.Result.Icon);
            // Assert.Same checks that the shown sprite is the very Icon of the result.
            Assert.Same(reward.Result.Icon, At("UIManager/GiveAwayPopup/WatchAds/EarnedReward/_rewardIcon/_icon").GetComponent<UnityEngine.UI.Image>().sprite);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AWinsPartsLightTheStorageBadgeUntilTheStorageOpens()
        {
            // PlayLevel(-1) from the campaign tests starts a level, and 12 seconds of play brings
            // up the win popup clicked next.
            CampaignTests.PlayLevel(-1);
            Host.Run(12f);
            Assert.True(PointerInput.Click(At("UIManager/PopupPage/_winPopup/_btnContinue")));
            Host.Run(3f);
            var badge = At("UIManager/HomePage/BtnStorage/NotifiStorage");
            // The parts won light the storage badge, and CheckShowNotifi agrees for ShipPart 0.
            Assert.True(badge.activeInHierarchy);
            Assert.True(IngameNotifiController.Instance.CheckShowNotifi(AllRewardType.ShipPart, 0));
            Assert.True(PointerInput.Click(At("UIManager/HomePage/BtnStorage")));
            Assert.True(UIManager.Instance.StoragePage.gameObject.activeSelf);
            // Opening the storage page turns the badge off.
            Assert.False(badge.activeSelf);
            Assert.Empty(Host.Exceptions);
        }
    }
}
