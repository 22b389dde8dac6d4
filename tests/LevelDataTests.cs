using Sydelio;
using Sydelio.Common;
using Xunit;

namespace Game.Tests
{
    public class LevelDataTests
    {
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
