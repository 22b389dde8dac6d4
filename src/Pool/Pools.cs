using UnityEngine;

/// <summary>
/// The player's bullets.
/// </summary>
public class BulletPool : PoolBase<BulletPool>
{
}

/// <summary>
/// The drone's bullets.
/// </summary>
public class DroneBulletPool : PoolBase<DroneBulletPool>
{
}

/// <summary>
/// The enemies' bullets.
/// </summary>
public class EnemyBulletPool : PoolBase<EnemyBulletPool>
{
}

/// <summary>
/// Hit, fire, explosion and level-up effects.
/// </summary>
public class EffectPool : PoolBase<EffectPool>
{
    private const string WarningWavePath = "Prefabs/Effects/WarningWave";
    private GameObject _warningWave;

    /// <summary>
    /// The warning sign where a wave is about to come in, shown until the wave starts.
    /// </summary>
    public void ShowWarningWave(Vector3 position)
    {
        if (_warningWave == null)
            _warningWave = Sydelio.ResourceLogger.Load<GameObject>(WarningWavePath);
        var warning = Pool.Spawn(_warningWave, position, Quaternion.identity).transform;
        DG.Tweening.DOVirtual.DelayedCall(2.3f, () => Pool.Despawn(warning), false);
    }
}

/// <summary>
/// The score numbers that jump up where an enemy dies.
/// </summary>
public class ScoreJumpPool : PoolBase<ScoreJumpPool>
{
}
