using System;
using Sydelio;
using Sydelio.Common;

/// <summary>
/// The game's events. The nested classes are sent through EventDispatcher; the Action fields are
/// plain callbacks that the settings buttons raise and listen to themselves.
/// </summary>
public static class GameEvent
{
    public static Action OnMoveModeChanged;
    public static Action OnMusicStateChanged;
    public static Action OnSoundStateChanged;

    public static void ChangeDrone(int droneId)
    {
        EventDispatcher.Dispatch(new OnChangeDrone(droneId));
    }

    /// <summary>
    /// An id of -2 means the one saved in GamePlayState.
    /// </summary>
    public class OnStartGame
    {
        public int shipId;
        public int droneId;
        public int itemId;

        public OnStartGame(int shipId, int droneId, int itemId)
        {
            this.shipId = shipId;
            this.droneId = droneId;
            this.itemId = itemId;
        }
    }

    public class OnStartAttack
    {
    }

    public class OnStopGame
    {
    }

    public class OnRevive
    {
    }

    public class OnStartWave
    {
        public int currentWave;
        public int totalWave;
        public int combatPower;
        public ModePlay modePlay;
        public WaveType waveType;

        public OnStartWave(int currentWave, int totalWave, int combatPower, ModePlay modePlay, WaveType waveType)
        {
            this.currentWave = currentWave;
            this.totalWave = totalWave;
            this.combatPower = combatPower;
            this.modePlay = modePlay;
            this.waveType = waveType;
        }
    }

    public class OnEndWave
    {
    }

    public class OnChangeDrone
    {
        public int droneId;

        public OnChangeDrone(int droneId)
        {
            this.droneId = droneId;
        }
    }
}
