using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerTests
    {
        [Fact]
        public void TheShipFollowsTheFingerByTheMoveMode()
        {
            Scenes.StartGameScene();
            var ship = PlayerController.Instance.GetComponent<PlayerMovement>();
            // The ship has flown in to its start.
            Host.Run(2f);
            Assert.Equal(-4, ship.transform.position.y, 3);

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
