using System.IO;
using System.Linq;
using Sydelio.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerAttackTests
    {
        // The first ship of a new player at a bullet level, flown in and attacking.
        private static PlayerAttack StartShip(int bulletLevel)
        {
            File.Delete("PlayerPrefs.json");
            PlayerTests.InGameWorld();
            new GameObject("BulletPool").AddComponent<BulletPool>();
            new GameObject("EffectPool").AddComponent<EffectPool>();
            new GameObject("UIManager").AddComponent<UIManager>();
            var player = new GameObject("Player");
            player.AddComponent<PlayerMovement>();
            var controller = player.AddComponent<PlayerController>();
            Object.Instantiate(Resources.Load<Player1Attack>("Prefabs/Players/Player1"), player.transform.Find("_playerContainer"));
            EventDispatcher.Dispatch(new GameEvent.OnStartGame(0, -1, -1));
            Host.Run(1.5f);
            controller.PlayerBulletLevel = bulletLevel;
            EventDispatcher.Dispatch(new GameEvent.OnStartAttack());
            return controller.CurPlayer;
        }

        [Theory]
        [InlineData(1, 1)]
        [InlineData(3, 2)]
        [InlineData(5, 3)]
        public void TheShipFiresItsLevelsVolleyAtItsFireRate(int bulletLevel, int bulletsPerShot)
        {
            var ship = StartShip(bulletLevel);
            var bullets = Singleton<BulletPool>.Instance.Pool.GetPoolContainer(ship.BulletPrefab);
            // Volleys 0.2 s apart: at the start, after 13 frames and after 26 frames.
            Host.Run(0.5f);
            Assert.Equal(3 * bulletsPerShot, bullets.GetSpawnedEnumerable().Count());
            Assert.All(bullets.GetSpawnedEnumerable(), b => Assert.True(b.position.y > ship.transform.position.y));
            Assert.Empty(Host.Exceptions);
        }
    }
}
