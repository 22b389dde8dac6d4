/*
 * Runs one normal-mode level. StartGame links the player's bullet-hit event to the popup's
 * CheckShowOver, loads the selected level into CurLevelData and starts the LoadNormal coroutine.
 * LoadNormal sets the score, coin reward and part rewards in GamePlayState, then plays the level's
 * waves in order. After the last wave it marks the player as won, then either saves progress and
 * shows the win popup or, for a try run, loads the UI scene with the equipment page queued.
 */
using Sydelio.Common;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Sydelio
{
    public class NormalModeControler : BaseLoadWaveControler<NormalModeControler>
    {
        /// <summary>
        /// Must be set by SetCurrentLevel before LoadNormal runs, because the wave loop reads its
        /// Waves and CombatPower.
        /// </summary>
        LevelData CurLevelData;
        public void StartGame()
        {
            var player = FindObjectOfType<PlayerController>();
            if (player != null)
            {
                player.onPlayerHitBullet.AddListener(UIManager.Instance.PopupPage.CheckShowOver);
            }
            SetCurrentLevel(Service<GamePlayState>.Instance.CurrentLevelSelect);
            StartCoroutine(LoadNormal());
        }

        void SetCurrentLevel(int id)
        {
            CurLevelData = Service<LevelService>.Instance.GetById(id);
        }
        IEnumerator LoadNormal()
        {
            Service<GamePlayState>.Instance.SetInGameScore(0);
            var currentLevelIndex = Service<GamePlayState>.Instance.CurrentLevelSelect;
            var curentLevelData = Service<LevelService>.Instance.GetById(currentLevelIndex);
            // True only when the selected level is the player's current level, so a first clear
            // pays CoinReward and a replay pays ReFightCoinReward.
            var isSameLvl = currentLevelIndex == MonoService<GameData>.Instance.PlayerInfo.CurrentLevel;
            Service<GamePlayState>.Instance.InGameCoin = isSameLvl ? curentLevelData.CoinReward : curentLevelData.ReFightCoinReward;
            // Coin bonus
            Service<GamePlayState>.Instance.InGameCoin =
                Mathf.CeilToInt(Service<GamePlayState>.Instance.InGameCoin * MonoService<GameData>.Instance.GetPercentCard(CardType.CoinBonus));

            // --------------- Part ----------------
            Service<GamePlayState>.Instance.AircraftPart = new System.Collections.Generic.List<int>() {
                curentLevelData.EvolveShipId,
                curentLevelData.GetPartNum(isSameLvl, true),
                curentLevelData.EvolveDroneId,
                curentLevelData.GetPartNum(isSameLvl, false)
            };

            waveIndex = 0;
            while (waveIndex < CurLevelData.Waves.Count)
            {
                // The HP scale is recomputed every wave from the level's combat power.
                float hpScale = MonoService<GameData>.Instance.CalculateHpScale(CurLevelData.CombatPower);
                if (CurLevelData.Waves[waveIndex].UseWarning)
                {
                    foreach (var position in CurLevelData.Waves[waveIndex].WarningPositions)
                    {
                        Singleton<EffectPool>.Instance.ShowWarningWave(position);
                    }
                }

                // Warnings stay up for 0.8 seconds before OnStartWave fires, then spawning waits
                // another 1.5 seconds.
                yield return Yielders.Get(0.8f);
                EventDispatcher.Dispatch(new GameEvent.OnStartWave(waveIndex, CurLevelData.Waves.Count, CurLevelData.CombatPower, ModePlay.Normal, CurLevelData.Waves[waveIndex].WaveType),false);
                yield return Yielders.Get(1.5f);

                yield return LoadWave(hpScale, CurLevelData.Waves[waveIndex]);

                // The wave only ends once inGameEnemies is empty, so any surviving enemy holds the
                // loop here.
                yield return new WaitUntil(()=>inGameEnemies.Count<=0);

                EventDispatcher.Dispatch<GameEvent.OnEndWave>(false);
                MonoServiceDestroyOnLoad<EnemyMoveHandler>.Instance.Stop();
                StopWaveCorountine();
                // Enemy bullets are cleared only after the final wave; between waves they stay in
                // play.
                if (waveIndex >= CurLevelData.Waves.Count - 1)
                {
                    Singleton<EnemyBulletPool>.Instance.Pool.DespawnAll();
                }
                
                yield return Yielders.Get(1.8f);
                waveIndex++;
            }

            QuestController.Instance.AddMissionProgress(QuestType.ClearLvl, -1);
            yield return Yielders.Get(2);

            PlayerController.Instance.SetPlayerWin();

            yield return Yielders.Get(1.5f);

            if (!Service<GamePlayState>.Instance.IsTry)
            {
                // Only clearing the current level raises CurrentLevel, so replaying an earlier
                // level does not advance progress.
                bool isSameLv = currentLevelIndex == MonoService<GameData>.Instance.PlayerInfo.CurrentLevel;
                if (isSameLv)
                {
                    MonoService<GameData>.Instance.PlayerInfo.CurrentLevel++;
                    QuestController.Instance.AddAvatarProgress(AvatarMissionType.DefeatBoss, MonoService<GameData>.Instance.PlayerInfo.CurrentLevel, false);
                }
                MonoService<GameData>.Instance.DailyChallengeSaver.SetDoneChallenge(currentLevelIndex + 1);
                MonoService<GameData>.Instance.CurrentAircraftData.FinishGame(true);
                MonoService<GameData>.Instance.SavePlayerInfo();
                UIManager.Instance.PopupPage.ShowGameWinPopup();
            }
            else
            {
                // In a try run nothing is saved. The equipment-page action is assigned before
                // LoadUIScene is called.
                UIManager.ActionLoadPage = () =>
                {
                    UIManager.Instance.ShowEquipmentPage();
                };

                Service<LoadingController>.Instance.LoadUIScene();
            }
        }
    }
}
