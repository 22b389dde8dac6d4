using Sydelio;
using Sydelio.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class GamePlayStateTests
    {
        [Fact]
        public void ScoreChangesReachTheListenerOfTheOneInstance()
        {
            var state = Service<GamePlayState>.Instance;
            Assert.Same(state, GamePlayState.Instance);
            int calls = 0;
            state.OnInGameScoreChanged = () => calls++;
            state.SetInGameScore(10);
            state.AddInGameScore(5);
            state.AddInGameScore(-20);
            Assert.Equal(-5, state.InGameScore);
            Assert.Equal(3, calls);
        }
    }
}
