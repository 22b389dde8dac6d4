/*
 * Singleton facade whose wave commands forward to NormalModeControler.Instance; StopGame halts
 * only coroutines running on this component.
 */
using Sydelio;
using Sydelio.Common;

public class LevelManager : Singleton<LevelManager>
{
    public LevelManager()
    {

    }
    /// <summary>
    /// Turns the zero-based selection into a one-based level, so selection 0 is level 1.
    /// </summary>
    public static int GetLevel => GamePlayState.Instance.CurrentLevelSelect + 1;

    public void StopGame()
    {
        StopAllCoroutines();
    }

    public void KillAllEnemies()
    {
        NormalModeControler.Instance.KillAllEnemies();
    }
    public void ReplayCurentWave()
    {
        NormalModeControler.Instance.ReplayCurentWave();
    }

    public void PlayerPreviousWave()
    {
        NormalModeControler.Instance.PlayerPreviousWave();
    }
    public override void OnAwake()
    {
    }
}
