using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerTests
    {
        // The in-game camera (10 units tall, 1080 x 1920 pixels) and the scene's config.
        internal static void InGameWorld()
        {
            Host.Reset();
            new GameObject("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
            var config = new GameObject("GameConfig").AddComponent<GameConfig>();
            config.PlayerFireEffects.Add(new GameObject("Fire"));
            config.PlayerTailEffects.Add(new GameObject("Tail"));
            config.PlayerBulletHitEffects.Add(new GameObject("Hit"));
        }

        [Fact]
        public void TheShipFollowsTheFingerByTheMoveMode()
        {
            InGameWorld();
            var ship = new GameObject("Player").AddComponent<PlayerMovement>();
            ship.transform.position = new Vector3(0, -4);

            // Center: the ship flies to just above the finger (the screen's middle is world 0, 0).
            GameConfig.MoveMode = (int)MoveModeState.Rotate;
            Input.SetTouch(540, 960);
            Host.Run(0.5f);
            Assert.Equal(0, ship.transform.position.x, 3);
            Assert.Equal(1, ship.transform.position.y, 3);
            Input.ReleaseTouch();
            Host.Run(0.1f);
            Assert.Equal(0, ship.MoveSpeed);

            // Slide: the ship moves as far as the finger does, wherever the finger is.
            GameConfig.MoveMode = (int)MoveModeState.Slide;
            Input.SetTouch(100, 100);
            Host.Step(1f / 60f);
            Input.SetTouch(208, 100);
            Host.Step(1f / 60f);
            Assert.True(ship.MoveSpeed > 0);
            Assert.Equal(108 / 1080f * 10 * 1080 / 1920f, ship.transform.position.x, 3);
            Assert.Equal(1, ship.transform.position.y, 3);
            Input.ReleaseTouch();
            Assert.Empty(Host.Exceptions);
        }
    }
}
