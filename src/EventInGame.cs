using System;

/// <summary>
/// In-game events the equipped card listens to; cleared when a run sets up its skills.
/// </summary>
public static class EventInGame
{
    /// <summary>
    /// An enemy was killed by the player.
    /// </summary>
    public static Action OnEnemiesDie;

    public static void ClearAllEvent()
    {
        OnEnemiesDie = null;
    }
}
