using Sydelio;
using Sydelio.Common;
using Xunit;

namespace Game.Tests
{
    public class LevelDataTests
    {
        [Fact]
        public void FirstLevelLoadsWithItsValuesAndWaves()
        {
            var level = Service<LevelService>.Instance.GetById(0);
            Assert.Equal("Level 01", level.name);
            Assert.Equal(100, level.CombatPower);
            Assert.Equal(5, level.FuelCost);
            Assert.Equal(300, level.CoinReward);
            Assert.Equal(2, level.Waves.Count);
            var formation = level.Waves[0];
            Assert.Equal(WaveType.Enemy, formation.WaveType);
            // Every cell a path brings in holds an enemy of the grid.
            foreach (var path in formation.Paths)
                foreach (var cell in path.Cells)
                    Assert.Equal(0, formation.Enemies[cell.Row].Rows[cell.Coll].EnemyId);
            Assert.Equal(ItemType.DoubleBullet, formation.Items.List[0].Type);
            Assert.Equal(WaveType.GiftBox, level.Waves[1].WaveType);
            Assert.Equal(2, level.Waves[1].GiftBox.NumGiftBox);
        }

        [Fact]
        public void EvolvePartsComeOnlyWithTheFirstClear()
        {
            var level = Service<LevelService>.Instance.GetById(0);
            Assert.Equal(level.EvolveShipNum, level.GetPartNum(true, true));
            Assert.Equal(level.EvolveDroneNum, level.GetPartNum(true, false));
            Assert.Equal(0, level.GetPartNum(false, true));
            Assert.Equal(0, level.GetPartNum(false, false));
        }
    }
}
