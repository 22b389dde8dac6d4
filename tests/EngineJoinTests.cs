using Sydelio.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EngineJoinTests
    {
        [Fact]
        public void BossHpBarHidesWhenTheGameStops()
        {
            Host.Reset();
            var bar = new GameObject("BossHpBar").AddComponent<BossHpBar>();
            Assert.NotNull(bar.Progress);
            EventDispatcher.Dispatch(new GameEvent.OnStopGame());
            Assert.False(bar.gameObject.activeSelf);
            Object.Destroy(bar.gameObject);
            Host.Step(1f / 60f);
            EventDispatcher.Dispatch(new GameEvent.OnStopGame());
            Assert.Empty(Host.Exceptions);
        }
    }
}
