using System.Threading;
using Sydelio.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void CountDownEndsAtItsTime()
        {
            Host.Reset();
            var countDown = new GameObject("EndsCountDown").AddComponent<LocalCountDown>();
            int completed = 0;
            countDown.OnComplete += () => completed++;
            countDown.MaxTime = 1;
            countDown.StartCountDown(true);
            Host.Step(1f / 60f);
            Assert.False(countDown.Done);
            Thread.Sleep(1100);
            Host.Run(0.1f);
            Assert.True(countDown.Done);
            Assert.Equal(1, completed);
        }

        [Fact]
        public void CountDownGoesOnAfterARestart()
        {
            Host.Reset();
            var countDown = new GameObject("RestartCountDown").AddComponent<LocalCountDown>();
            countDown.MaxTime = 100;
            countDown.StartCountDown(true);
            Host.End();
            Host.Reset();
            var again = new GameObject("RestartCountDown").AddComponent<LocalCountDown>();
            again.LoadData();
            Assert.False(again.Done);
            Assert.InRange(again.RemainingSeconds, 90, 100);
            again.StopImmediately();
        }

        [Fact]
        public void UnpaidPurchaseGrantsNothing()
        {
            Host.Reset();
            var iap = MonoService<UnityIap>.Instance;
            iap.ProductIds.Add("test.pack");
            Host.Run(0.1f);
            int granted = 0, failed = 0;
            iap.Buy("test.pack", () => granted++, () => failed++);
            Host.Run(0.1f);
            Assert.Equal(0, granted);
            Assert.Equal(1, failed);
        }

        [Fact]
        public void RewardVideoPaysOnce()
        {
            Host.Reset();
            int paid = 0;
            Ads.ShowRewardVideo("test", () => paid++);
            Ads.ShowRewardVideo("test", () => paid++);
            Host.Run(0.5f);
            Assert.Equal(1, paid);
        }

        [Fact]
        public void CloudSaveThenLoadRestoresShipLevels()
        {
            Host.Reset();
            var ships = GameData.Instance.CurrentAircraftData.Ships;
            ships[0].Level = 7;
            ServerController.Instance.ButtonSave();
            ships[0].Level = 1;
            ServerController.Instance.ButtonLoad();
            Assert.Equal(7, GameData.Instance.CurrentAircraftData.Ships[0].Level);
        }
    }
}
