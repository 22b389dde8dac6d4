using System.Collections;
using System.Collections.Generic;
using Sydelio;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// Halloween mode in the game scene: the Halloween levels' waves come round after round until the
/// ship is lost. Each round cleared drops a small pumpkin, every fifth round a big one too; they
/// are kept in halloweenItems (by HalloweenItemType) until the end-of-run popup adds them to the
/// inventory with the rounds played (waves).
/// </summary>
public class HalloweenModeController : BaseLoadWaveControler<HalloweenModeController>
{
    public List<int> halloweenItems = new List<int>();
    public int waves;

    [SerializeField] private int _roundsPerBigPumpkin = 5;
    /// <summary>
    /// The enemies' power grows by this much each round, from the level's.
    /// </summary>
    [SerializeField] private int _cpPerRound = 25;

    public override void OnAwake()
    {
        base.OnAwake();
        ResetAll();
    }

    /// <summary>
    /// A new run: no rounds, no pumpkins.
    /// </summary>
    public void ResetAll()
    {
        waves = 0;
        halloweenItems.Clear();
        for (int i = 0; i < System.Enum.GetNames(typeof(HalloweenItemType)).Length; i++)
        {
            halloweenItems.Add(0);
        }
    }

    public void StartGame()
    {
        ResetAll();
        var player = FindObjectOfType<PlayerController>();
        if (player != null)
        {
            player.onPlayerHitBullet.AddListener(() => UIManager.Instance.PopupPage.ShowHalloweenPopup());
        }
        StartCoroutine(LoadHalloween());
    }

    private IEnumerator LoadHalloween()
    {
        Service<GamePlayState>.Instance.SetInGameScore(0);
        List<LevelData> levels = Service<EndlessLevelService>.Instance.Levels;
        while (true)
        {
            foreach (var level in levels)
            {
                foreach (var wave in level.Waves)
                {
                    yield return LoadHalloweenWave(level, wave);
                }
            }
        }
    }

    private IEnumerator LoadHalloweenWave(LevelData level, WaveData wave)
    {
        if (wave.UseWarning)
        {
            foreach (var position in wave.WarningPositions)
            {
                Singleton<EffectPool>.Instance.ShowWarningWave(position);
            }
        }
        float hpScale = MonoService<GameData>.Instance.CalculateHpScale(level.CombatPower + waves * _cpPerRound);
        yield return Yielders.Get(0.8f);

        // The game page shows the round as given: the first is 1.
        EventDispatcher.Dispatch(new GameEvent.OnStartWave(waves + 1, 0, level.CombatPower, ModePlay.Halloween, wave.WaveType));
        yield return Yielders.Get(1.5f);
        yield return LoadWave(hpScale, wave);
        yield return new WaitUntil(() => inGameEnemies.Count <= 0);

        EventDispatcher.Dispatch<GameEvent.OnEndWave>(false);
        MonoServiceDestroyOnLoad<EnemyMoveHandler>.Instance.Stop();
        StopWaveCorountine();
        waves++;
        CollectPumpkin();
        yield return Yielders.Get(1.8f);
    }

    private void CollectPumpkin()
    {
        halloweenItems[(int)HalloweenItemType.SmallPumpkin]++;
        if (waves % _roundsPerBigPumpkin == 0)
        {
            halloweenItems[(int)HalloweenItemType.BigPumpkin]++;
        }
        if (PlayerController.Instance != null)
        {
            PlayerController.Instance.ShowCollectHalloweenEffect();
        }
    }
}
