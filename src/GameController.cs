using System.Collections;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts a run. In the menu, StartGame keeps the chosen ship, drone and item (-2: the ones picked
/// on the start page) and opens the start page; in the game scene, the run of the chosen mode
/// starts as the scene opens: the ship flies in, then attacks while the mode's waves come.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance;

    /// <summary>
    /// How fast the background scrolls.
    /// </summary>
    public static float GameSpeed = 1;

    /// <summary>
    /// Seconds the ship takes to fly in before it attacks.
    /// </summary>
    [SerializeField] private float _timeAppear = 1.2f;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        if (SceneManager.GetActiveScene().name == "InGameScene")
            StartCoroutine(PlayGame());
    }

    public void StartGame(int shipId, int droneId, int itemId)
    {
        var state = Service<GamePlayState>.Instance;
        state.ShipIndex = shipId;
        state.DroneIndex = droneId;
        state.ItemUse = itemId;
        // A run chosen in the menu is a real one, whatever trial run came before.
        state.IsTry = false;
        UIManager.Instance.StartPage.ShowPage();
    }

    public static void ChangeTypeGame()
    {
        var state = Service<GamePlayState>.Instance;
        state.TypeGame = state.TypeGame == TypeGame.CombatPower ? TypeGame.AttackPower : TypeGame.CombatPower;
    }

    private IEnumerator PlayGame()
    {
        var state = Service<GamePlayState>.Instance;
        state.IsStarting = true;
        EventDispatcher.Dispatch(new GameEvent.OnStartGame(state.ShipIndex, state.DroneIndex, state.ItemUse));
        switch (state.ModePlay)
        {
            case ModePlay.Normal:
                Events.LevelStart(state.CurrentLevelSelect.ToString(), Analytic.PrefData.TrackingPlayedTimes(state.CurrentLevelSelect) + 1,
                    Events.ParameterBuilder.Create().Add("mode", FirebaseName.CataloryNormal));
                Singleton<NormalModeControler>.Instance.StartGame();
                break;
            case ModePlay.Endless:
                Singleton<EndlessModeControler>.Instance.StartGame();
                break;
            case ModePlay.Boss:
                Singleton<BossBattleController>.Instance.StartGame();
                break;
            case ModePlay.Halloween:
                Singleton<HalloweenModeController>.Instance.StartGame();
                break;
        }
        yield return Yielders.Get(_timeAppear);
        EventDispatcher.Dispatch(new GameEvent.OnStartAttack());
    }
}
