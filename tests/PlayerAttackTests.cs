using System.IO;
using System.Linq;
using Sydelio.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerAttackTests
    {
        [Fact]
        public void TheShipFiresItsLevelsVolleyAtItsFireRate()
        {
            Scenes.StartGameScene();
            // The test starts the attack itself, not the game controller's run.
            GameController.Instance.StopAllCoroutines();
            Service<Sydelio.GamePlayState>.Instance.IsStarting = false;
            var controller = PlayerController.Instance;
            EventDispatcher.Dispatch(new GameEvent.OnStartGame(0, -1, -1));
            Host.Run(1.5f);
            controller.PlayerBulletLevel = 3;
            EventDispatcher.Dispatch(new GameEvent.OnStartAttack());
            var ship = controller.CurPlayer;
            var bullets = Singleton<BulletPool>.Instance.Pool.GetPoolContainer(ship.BulletPrefab);
            // Level 3 fires two bullets a volley, 0.2 s apart: at the start, after 13 frames and
            // after 26 frames.
            Host.Run(0.5f);
            Assert.Equal(6, bullets.GetSpawnedEnumerable().Count());
            Assert.All(bullets.GetSpawnedEnumerable(), b => Assert.True(b.position.y > ship.transform.position.y));
            Assert.Empty(Host.Exceptions);
        }
    }
}
