/*
 * Keeps the current session's play selections and counters in one service instance: mode, type,
 * level index, ship and drone choices, score, coin and queued reward notifications. Writing
 * InGameScore directly skips OnInGameScoreChanged; SetInGameScore and AddInGameScore raise it.
 */
using Sydelio.Common;
using System;
using System.Collections.Generic;

namespace Sydelio
{
    public enum TypeGame
    {
        CombatPower,
        AttackPower
    }
    public class GamePlayState : Service<GamePlayState>
    {
        public int EndlessSkipItemId = -1;
        public TypeGame TypeGame = TypeGame.CombatPower;
        public ModePlay ModePlay;
        public int CurrentLevelSelect;
        public bool IsStarting;
        public bool IsTry;

        public int CurDroneIndex;
        public int CurPlayerIndex;

        public int ShipIndex;
        public int DroneIndex;
        public int ItemUse;

        public int InGameScore;

        public Action OnInGameScoreChanged;

        public int InGameCoin;

        public List<int> AircraftPart;

        /// <summary>
        /// Rewards waiting for their badge in the storage, shown when the menu opens again.
        /// </summary>
        public List<NotifiItemData> notifiItemDatas = new List<NotifiItemData>();
        GamePlayState() { }
        public override void OnAwake()
        {

        }
        public void TryShip()
        {
            IsTry = true;
        }
        public void Play()
        {
        }
        /// <summary>
        /// True while any reward notification is queued; ClearNotifiItemData empties the queue.
        /// </summary>
        public bool CheckNotifiReward()
        {
            return notifiItemDatas.Count > 0;
        }
        public void ClearNotifiItemData()
        {
            notifiItemDatas.Clear();
        }
        public void SetInGameScore(int score)
        {
            InGameScore = score;
            // The callback carries no value, so listeners read InGameScore themselves; the
            // null-conditional call does nothing when there is no listener.
            OnInGameScoreChanged?.Invoke();
        }
        public void AddInGameScore(int score)
        {
            // Adds to the running total, so 120 plus 30 gives 150, and then notifies.
            InGameScore += score;
            OnInGameScoreChanged?.Invoke();
        }
    }
}
