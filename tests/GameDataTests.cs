/*
 * Checks that GameData routes rewards to the right stores and keeps its save across a restart.
 * NewPlayer starts the UI scene over fresh prefs, and Restart starts it again over what was saved.
 * Each returns whatever GameData service instance that scene made. The restart test reads values
 * written before the restart through a new instance. So AddGold, Upgrade, AddTreasure and BuyShip
 * must each persist their change by themselves.
 */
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
            // The true flag starts the player from nothing. Restart below passes false to keep the
            // stored data.
            Scenes.StartUI(true);
            return MonoService<GameData>.Instance;
        }

        private static GameData Restart()
        {
            Scenes.StartUI(false);
            return MonoService<GameData>.Instance;
        }

        [Fact]
        public void RewardsLandWhereTheirKindIsKept()
        {
            GameData data = NewPlayer();
            PlayerInfo info = data.PlayerInfo;
            int gold = info.Gold;
            // The second argument picks which item, card, ship or drone gets the reward, and the
            // third is the count. Coin takes -1, as it has no index.
            info.GetAllRewardType(AllRewardType.Coin, -1, 100);
            info.GetAllRewardType(AllRewardType.IngameItem, 1, 2);
            info.GetAllRewardType(AllRewardType.SkipEndless, 0, 1);
            info.GetAllRewardType(AllRewardType.Card, 2, 1);
            info.GetAllRewardType(AllRewardType.ShipPart, 0, 3);
            info.GetAllRewardType(AllRewardType.Drone, 1, 1);
            Assert.Equal(gold + 100, info.Gold);
            Assert.Equal(2, info.NumberItem[1]);
            Assert.Equal(1, info.PLayerEndlessInfor.SkipItemNumber[0]);
            // The card given with index 2 lands as the first card in the inventory, keeping that
            // index.
            Assert.Equal(2, data.Inventory.Cards[0].Index);
            Assert.Equal(3, data.CurrentAircraftData.Ships[0].EvolveItemNum);
            // A drone reward only needs to leave drone 1 owned, that is, at level 0 or above.
            Assert.True(data.CurrentAircraftData.Drones[1].Level >= 0);
        }

        [Fact]
        public void AShipThatHasNotFoughtHasWonNone()
        {
            GameData data = NewPlayer();
            Assert.Equal(0, data.CurrentAircraftData.Ships[0].Fight);
            // With zero fights, the win rate comes out as 0.
            Assert.Equal(0f, data.CurrentAircraftData.WinRateShip(0));
        }

        [Fact]
        public void TheSaveIsReadBackAfterARestart()
        {
            GameData data = NewPlayer();
            Assert.Equal(1, data.CurrentAircraftData.Ships[0].Level);
            // A drone bought in the hangar (its coin button, in a build without ads) starts at 0.
            Assert.True(data.Upgrade(EquipmentType.Drone, 1, true));
            data.PlayerInfo.AddGold(123);
            int gold = data.PlayerInfo.Gold;
            data.Inventory.AddTreasure(TreasureType.Good, 2);
            data.CurrentAircraftData.BuyShip(2);
            GameData first = data;
            data = Restart();
            // A different instance shows that the values below came back from storage and not from
            // the same object.
            Assert.NotSame(first, data);
            Assert.Equal(gold, data.PlayerInfo.Gold);
            // Treasures is indexed by the treasure type's enum value.
            Assert.Equal(2, data.Inventory.Treasures[(int)TreasureType.Good].num);
            // BuyShip leaves ship 2 at level 1 after the read-back.
            Assert.Equal(1, data.CurrentAircraftData.Ships[2].Level);
            Assert.Equal(0, data.CurrentAircraftData.Drones[1].Level);
        }
    }
}
