using System.IO;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CampaignTests
    {
        // One wave: two enemies fly in along path 0 to the column above the ship, and hold fire.
        internal const string ShortLevel = @"{""CombatPower"":100,""CoinReward"":300,""ReFightCoinReward"":100,
""EvolveShipId"":0,""EvolveShipNum"":2,""EvolveDroneId"":0,""EvolveDroneNum"":1,
""Waves"":[{""WaveType"":""Enemy"",""IsTeam"":true,""IdleType"":""StayAndJump"",""TimeMove"":1,
 ""Enemies"":[{""Rows"":[{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":0}]},
  {""Rows"":[{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":-1},{""EnemyId"":0}]}],
 ""Paths"":[{""Index"":0,""MoveSpeed"":5,""Distance"":0.2,""Cells"":[{""Row"":0,""Coll"":3},{""Row"":1,""Coll"":3}]}],
 ""FireRate"":0,""NumEnemyAttack"":0,""Items"":{""NumEnemiesCanHaveItem"":0}}]}";

        // A new player (with the given bombs, and card when one is given) on the home page, then
        // Play on a level with the ship and drone (the first ones) as the start page's Play does it;
        // level -1 is the short level above (or the given one), in place of level 1 (or of the level
        // at index `at`).
        internal static void PlayLevel(int level, int bombs = 0, int currentLevel = 0, int at = 0, int ship = 0, int drone = 0, int card = -1, string json = ShortLevel)
        {
            File.Delete("PlayerPrefs.json");
            PlayerPrefs.Reload();
            Example.SceneTable.Register();
            Host.Reset();
            Host.LoadSceneNow("UIScene");
            Host.Step(1f / 60f);
            // The loading screen of an earlier test's world is gone with it.
            Service<LoadingController>.Instance.Reload();
            GameData.Instance.PlayerInfo.NumberItem[PlayerItemIndex.BOMB] = bombs;
            GameData.Instance.PlayerInfo.CurrentLevel = currentLevel;
            if (card >= 0) GameData.Instance.PlayerInfo.Card = new PlayerCard(card);
            var state = Service<GamePlayState>.Instance;
            state.ShipIndex = ship;
            state.DroneIndex = drone;
            state.ModePlay = ModePlay.Normal;
            state.IsTry = false;
            state.CurrentLevelSelect = level < 0 ? at : level;
            Service<LevelService>.Instance.LevelData.Remove(at);
            if (level < 0)
            {
                var data = ScriptableObject.CreateInstance<LevelData>();
                JsonUtility.FromJsonOverwrite(json, data);
                Service<LevelService>.Instance.LevelData[at] = data;
            }
            Service<LoadingController>.Instance.LoadGamingScene();
            Host.Run(1f);
        }

        static bool Showing(string popup)
        {
            var go = Host.FindPath("UIManager/PopupPage/" + popup);
            return go != null && go.activeInHierarchy;
        }

        [Fact]
        public void AShortLevelPlaysToItsWinAndSavesTheFirstClear()
        {
            // A player at level 3, whose two levels won count for the "defeat level" avatar.
            PlayLevel(-1, currentLevel: 2, at: 2);
            QuestController.Instance.AddAvatarProgress(AvatarMissionType.DefeatBoss, 2, false);
            var gold = GameData.Instance.PlayerInfo.Gold;
            // Fly-in, the wave, the ship's exit and the popup's 2.5 s.
            Host.Run(12f);
            Assert.True(Showing("_winPopup"));
            Assert.Equal(200, Service<GamePlayState>.Instance.InGameScore);
            Assert.True(Host.FindPath("Background/Sky").GetComponent<BackgoundScroll>().Render.material.GetTextureOffset("_MainTex").y > 0);
            PlayerPrefs.Reload();
            var saved = PlayerInfo.LoadData(GameData.Instance.StartItemData);
            Assert.Equal(3, saved.CurrentLevel);
            Assert.Equal(gold + 300, saved.Gold);
            // The first clear brings the level's evolve parts (a replay none).
            Assert.Equal(2, GameData.Instance.CurrentAircraftData.Ships[0].EvolveItemNum);
            Assert.Equal(3, QuestController.Instance.AllAvatarProgress.Find(a => a.Type == AvatarMissionType.DefeatBoss).Number);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheShipLostToEnemyFireShowsTheGameOverPopup()
        {
            PlayLevel(0);
            Host.Run(20f);
            Assert.False(PlayerController.Instance.gameObject.activeSelf);
            Assert.True(Showing("_overPopup"));
            Assert.False(Showing("_winPopup"));
            // The wave empties after the loss (the test menu's next-wave key): the run is over, so
            // no further wave and no win come.
            var gold = GameData.Instance.PlayerInfo.Gold;
            Input.PressKey("]");
            Host.Run(20f);
            Assert.Equal(0, GameData.Instance.PlayerInfo.CurrentLevel);
            Assert.Equal(gold, GameData.Instance.PlayerInfo.Gold);
            // The fight is counted, lost, and saved.
            PlayerPrefs.Reload();
            var saved = new AircraftData();
            saved.LoadShips();
            Assert.Equal(1, saved.Ships[0].Fight);
            Assert.Equal(0, saved.Ships[0].Win);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ABombClearsTheEnemiesOnScreenAndUsesItsItem()
        {
            PlayLevel(0, bombs: 2);
            Host.Run(3f);
            Assert.NotEmpty(GameObject.FindGameObjectsWithTag("E"));
            var bomb = UIManager.Instance.GamePage.AllSkillGroup[0];
            bomb.UseItem();
            Host.Run(0.1f);
            Assert.Empty(GameObject.FindGameObjectsWithTag("E"));
            Assert.Equal(1, GameData.Instance.PlayerInfo.GetNumberItem(PlayerItemIndex.BOMB));
            // On cooldown now: a second press does nothing.
            bomb.UseItem();
            Assert.Equal(1, GameData.Instance.PlayerInfo.GetNumberItem(PlayerItemIndex.BOMB));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AReplayPaysTheRefightRewardAndKeepsTheLevel()
        {
            PlayLevel(-1, currentLevel: 1);
            var gold = GameData.Instance.PlayerInfo.Gold;
            Host.Run(12f);
            Assert.True(Showing("_winPopup"));
            PlayerPrefs.Reload();
            var saved = PlayerInfo.LoadData(GameData.Instance.StartItemData);
            Assert.Equal(1, saved.CurrentLevel);
            Assert.Equal(gold + 100, saved.Gold);
            Assert.Equal(0, GameData.Instance.CurrentAircraftData.Ships[0].EvolveItemNum);
        }

        [Fact]
        public void AWaveEndsWhenItsEnemiesAreGoneAndTheNextOneComes()
        {
            PlayLevel(0);
            Host.Run(3f);
            Assert.Equal("ROUND 1/2", UIManager.Instance.GamePage.TxtWave.text);
            // The test menu's next-wave key takes the wave's enemies away.
            Input.PressKey("]");
            Host.Step(1f / 60f);
            Assert.Empty(GameObject.FindGameObjectsWithTag("E"));
            Host.Run(3f);
            Assert.Equal("BONUS ROUND", UIManager.Instance.GamePage.TxtWave.text);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void APathThroughAnEmptyCellStillEndsItsWave()
        {
            // A third cell on the path, with no enemy in it.
            PlayLevel(-1, json: ShortLevel.Replace("{\"Row\":1,\"Coll\":3}]", "{\"Row\":1,\"Coll\":3},{\"Row\":0,\"Coll\":0}]"));
            Host.Run(12f);
            Assert.True(Showing("_winPopup"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheSixthShipsSideFireEffectsShowBesideIt()
        {
            PlayLevel(-1, ship: 5);
            var ship = PlayerController.Instance.CurPlayer.transform;
            Host.Run(0.5f);
            int side = 0;
            // The ship sits low on the screen: the side effects show beside it, not by the origin.
            foreach (Transform effect in ship)
                if (effect.name.StartsWith("Fire") && effect.gameObject.activeSelf && effect.position.x != ship.position.x)
                {
                    Assert.Equal(0.5f, Mathf.Abs(effect.position.x - ship.position.x), 3);
                    Assert.Equal(0.04f, effect.position.y - ship.position.y, 3);
                    side++;
                }
            Assert.True(side > 0);
        }

        [Fact]
        public void TheDroneFliesBesideTheShipAndItsBulletsHit()
        {
            PlayLevel(-1);
            var ship = PlayerController.Instance.transform;
            var drone = ship.Find("DroneController/Drone1");
            Host.Run(1f);
            // The finger slides one unit right: the drone, left of the ship, comes under the enemies'
            // column and the ship's bullets pass beside it.
            var cam = Camera.main;
            float unit = cam.pixelWidth / (2f * cam.orthographicSize * cam.aspect);
            Input.SetTouch(100, 100);
            Host.Step(Scenes.Frame);
            Input.SetTouch(100 + unit, 100);
            Host.Step(Scenes.Frame);
            Input.ReleaseTouch();
            Assert.Equal(1f, ship.position.x, 3);
            Assert.Equal(0f, drone.position.x, 3);
            Host.Run(9f);
            Assert.Equal(200, Service<GamePlayState>.Instance.InGameScore);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheShieldKeepsTheShipAliveWhileItShows()
        {
            // The short level's enemies come late (as the shield has charged), take no harm and fire
            // fast; the legend Shield card's shield lasts 6 s after a 15 s charge.
            PlayLevel(-1, card: 5, json: ShortLevel.Replace("\"FireRate\":0,", "\"NoDam\":true,\"FireRate\":0.3,").Replace("\"MoveSpeed\"", "\"DelayTime\":12,\"MoveSpeed\""));
            var shield = Host.FindPath("CardEffectController/_shield");
            Host.Run(19f);
            Assert.True(shield.activeSelf);
            Assert.True(PlayerController.Instance.gameObject.activeSelf);
            Host.Run(6f);
            Assert.False(shield.activeSelf);
            Assert.False(PlayerController.Instance.gameObject.activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheSixthDronesShotsWaitAMomentThenFlyByTurnsRightAndLeftOfIt()
        {
            PlayLevel(-1, drone: 5);
            var drone = PlayerController.Instance.transform.Find("DroneController/Drone6");
            // Its second shot has just come.
            Host.Run(1.15f);
            DroneBullet waiting = null, flying = null;
            foreach (var shot in Host.FindPath("DroneBulletPool").GetComponentsInChildren<DroneBullet>())
                if (shot.transform.position.y <= drone.position.y) waiting = shot; else flying = shot;
            Assert.Equal(drone.position.x + 0.15f, waiting.transform.position.x, 3);
            Assert.Equal(drone.position.x - 0.15f, flying.transform.position.x, 3);
            Host.Run(0.3f);
            Assert.True(waiting.transform.position.y > drone.position.y);
        }

        [Fact]
        public void TheEighthShipsSpecialShotsFlyOnThroughTheEnemiesTheyHit()
        {
            PlayLevel(-1, ship: 7);
            // Its level 1 damage is 10; each enemy passed through takes a tenth off.
            bool pierced = false;
            for (int i = 0; i < 40 && !pierced; i++)
            {
                Host.Run(0.1f);
                foreach (var shot in Host.FindPath("BulletPool").GetComponentsInChildren<Player8SpecialBullet>())
                    pierced |= shot.Dam == 9f;
            }
            Assert.True(pierced);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void Level3BringsEnemy39WhichMarksTheShip()
        {
            PlayLevel(2, currentLevel: 2);
            Host.Run(4f);
            var enemy = Object.FindObjectOfType<Enemy39>();
            Assert.Same(PlayerController.Instance.transform, enemy.Player);
        }

        [Fact]
        public void TheTestMenusCodeConfirmedInItsPopupOpensTheTestGroupWhoseButtonsWork()
        {
            PlayLevel(0);
            const string menu = "UIManager/GamePage/TestMenu/";
            Assert.False(Host.FindPath(menu + "Popup").activeSelf);
            UnityEngine.EventSystems.PointerInput.Press(Host.FindPath(menu + "BtnShowTest"));
            Host.Run(3f);
            UnityEngine.EventSystems.PointerInput.Release(Host.FindPath(menu + "BtnShowTest"));
            // The long touch opens the popup; before the code, its release (a tap) leaves the group closed.
            var test = UIManager.Instance.GamePage.GetComponentInChildren<TestMenu>();
            Assert.False(test.TestGroup.activeSelf);
            Assert.True(UnityEngine.EventSystems.PointerInput.Type(Host.FindPath(menu + "Popup/field"), TestMenu.Code));
            UnityEngine.EventSystems.PointerInput.Click(Host.FindPath(menu + "Popup/BtnConfirm"));
            Assert.False(Host.FindPath(menu + "Popup").activeSelf);
            UnityEngine.EventSystems.PointerInput.Click(Host.FindPath(menu + "BtnShowTest"));
            Assert.True(test.IsDebug);
            Assert.True(test.TestGroup.activeSelf);
            Assert.NotEmpty(GameObject.FindGameObjectsWithTag("E"));
            foreach (var button in new[] { "BtnBulletLevelUp", "BtnNextWave", "BtnFps", "BtnChangeShip" })
                UnityEngine.EventSystems.PointerInput.Click(Host.FindPath(menu + "TestGroup/" + button));
            Assert.Equal(2, PlayerController.Instance.PlayerBulletLevel);
            Assert.Empty(GameObject.FindGameObjectsWithTag("E"));
            Assert.False(test.FpsView.activeSelf);
            Assert.Equal("Player2", PlayerController.Instance.CurPlayer.name);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AShortMouseClickOnTheTestButtonOpensNoCodePopup()
        {
            PlayLevel(0);
            var button = Host.FindPath("UIManager/GamePage/TestMenu/BtnShowTest").GetComponent<LongTouchShowTest>();
            // A mouse button goes down and up over the button, with no exit.
            var data = new UnityEngine.EventSystems.PointerEventData();
            button.OnPointerDown(data);
            Host.Step(Scenes.Frame);
            ((UnityEngine.EventSystems.IPointerUpHandler)button).OnPointerUp(data);
            Host.Run(1f);
            Assert.False(Host.FindPath("UIManager/GamePage/TestMenu/Popup").activeSelf);
        }

        [Fact]
        public void AReloadedGamePageLeavesNoScoreHandlerBehind()
        {
            PlayLevel(0);
            var state = Service<GamePlayState>.Instance;
            int handlers = state.OnInGameScoreChanged.GetInvocationList().Length;
            Host.LoadSceneNow("InGameScene");
            Host.Step(Scenes.Frame);
            Assert.Equal(handlers, state.OnInGameScoreChanged.GetInvocationList().Length);
            state.AddInGameScore(10);
            Assert.Empty(Host.Exceptions);
        }
    }
}
