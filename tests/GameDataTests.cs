using System.IO;
using Sydelio.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameDataTests
    {
        // A new player over an empty PlayerPrefs file, as the program makes GameData.
        private static GameData NewPlayer()
        {
            Scenes.StartUI(true);
            return MonoService<GameData>.Instance;
        }

        private static GameData Restart()
        {
            Scenes.StartUI(false);
            return MonoService<GameData>.Instance;
        }

        [Fact]
        public void SpendingRefusesWhenShortAndLeavesTheBalance()
        {
            PlayerInfo info = NewPlayer().PlayerInfo;
            int gold = info.Gold;
            Assert.False(info.UseGold(gold + 1));
            Assert.Equal(gold, info.Gold);
            Assert.False(info.UseGem(info.Gem + 1));
            Assert.False(info.UseFuel(info.Fuel + 1));
            Assert.True(info.UseGold(gold));
            Assert.Equal(0, info.Gold);
        }

        [Fact]
        public void RewardsLandWhereTheirKindIsKept()
        {
            GameData data = NewPlayer();
            PlayerInfo info = data.PlayerInfo;
            int gold = info.Gold;
            info.GetAllRewardType(AllRewardType.Coin, -1, 100);
            info.GetAllRewardType(AllRewardType.IngameItem, 1, 2);
            info.GetAllRewardType(AllRewardType.SkipEndless, 0, 1);
            info.GetAllRewardType(AllRewardType.Card, 2, 1);
            info.GetAllRewardType(AllRewardType.ShipPart, 0, 3);
            info.GetAllRewardType(AllRewardType.Drone, 1, 1);
            Assert.Equal(gold + 100, info.Gold);
            Assert.Equal(2, info.NumberItem[1]);
            Assert.Equal(1, info.PLayerEndlessInfor.SkipItemNumber[0]);
            Assert.Equal(2, data.Inventory.Cards[0].Index);
            Assert.Equal(3, data.CurrentAircraftData.Ships[0].EvolveItemNum);
            Assert.True(data.CurrentAircraftData.Drones[1].Level >= 0);
        }

        [Fact]
        public void BuyingAndUpgradingAShipKeepItsLimits()
        {
            GameData data = NewPlayer();
            data.PlayerInfo.Gold = 100000;
            Assert.Equal(-1, data.CurrentAircraftData.Ships[1].Level);
            Assert.True(data.Upgrade(EquipmentType.Ship, 1, true));
            Assert.Equal(1, data.CurrentAircraftData.Ships[1].Level);
            int max = data.ShipsUpgradeData.Ships[1].Levels.Count;
            while (data.CurrentAircraftData.Ships[1].Level < max)
                Assert.True(data.Upgrade(EquipmentType.Ship, 1, true));
            int gold = data.PlayerInfo.Gold;
            Assert.False(data.Upgrade(EquipmentType.Ship, 1, true));
            Assert.Equal(max, data.CurrentAircraftData.Ships[1].Level);
            Assert.Equal(gold, data.PlayerInfo.Gold);
        }

        [Fact]
        public void CardsAreAddedAndRemoved()
        {
            Inventory inventory = NewPlayer().Inventory;
            inventory.AddCard(new PlayerCard(0));
            inventory.AddCard(new PlayerCard(1));
            inventory.RemoveCard(0);
            Assert.Single(inventory.Cards);
            Assert.Equal(1, inventory.Cards[0].Index);
        }

        [Fact]
        public void TheSaveIsReadBackAfterARestart()
        {
            GameData data = NewPlayer();
            Assert.Equal(1, data.CurrentAircraftData.Ships[0].Level);
            data.PlayerInfo.AddGold(123);
            int gold = data.PlayerInfo.Gold;
            data.Inventory.AddTreasure(TreasureType.Good, 2);
            data.CurrentAircraftData.BuyShip(2);
            GameData first = data;
            data = Restart();
            Assert.NotSame(first, data);
            Assert.Equal(gold, data.PlayerInfo.Gold);
            Assert.Equal(2, data.Inventory.Treasures[(int)TreasureType.Good].num);
            Assert.Equal(1, data.CurrentAircraftData.Ships[2].Level);
        }
    }
}
