using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the program's scenes through the example's scene table, as the host does.
    /// </summary>
    public static class Scenes
    {
        public const float Frame = 1f / 60f;

        /// <summary>
        /// A fresh start of the program on the UI scene: a new player when asked, else over the
        /// saved PlayerPrefs file.
        /// </summary>
        public static void StartUI(bool newPlayer)
        {
            if (newPlayer) File.Delete(PlayerPrefs.FilePath);
            else PlayerPrefs.Save();
            Example.SceneTable.Register();
            Host.Reset();
            // The same rolls every run, so a test plays the same game each time.
            Random.InitState(1);
            ClearStatics();
            Host.LoadFirstScene();
            Host.Step(Frame);
        }

        /// <summary>
        /// A new player's run of the campaign's first level: the game scene as the start page's
        /// Play opens it (LoadGamingScene).
        /// </summary>
        public static void StartGameScene()
        {
            StartUI(true);
            var state = Sydelio.Common.Service<Sydelio.GamePlayState>.Instance;
            state.ModePlay = ModePlay.Normal;
            state.CurrentLevelSelect = 0;
            state.ShipIndex = -2;
            state.DroneIndex = -2;
            state.ItemUse = -1;
            Sydelio.Common.Service<LoadingController>.Instance.LoadGamingScene();
            for (int i = 0; i < 600 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "InGameScene"; i++)
                Host.Step(Frame);
            Host.Step(Frame);
        }

        /// <summary>
        /// What a new process would not have: the page stack and the game's event listeners.
        /// </summary>
        static void ClearStatics()
        {
            UIManagerStatic.PageStack.Clear();
            UIManagerStatic.PagesName.Clear();
            var listeners = typeof(Sydelio.Common.EventDispatcher).GetField("_listeners",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            ((System.Collections.IDictionary)listeners.GetValue(null)).Clear();
            // The loading screen that LoadingController keeps went with the old world, and the
            // levels that LevelService holds (a test may have put a level of its own there).
            typeof(Sydelio.Common.Service<LoadingController>).GetField("_instance",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            typeof(Sydelio.Common.Service<Sydelio.LevelService>).GetField("_instance",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }
    }
}
