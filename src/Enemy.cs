using UnityEngine;

/// <summary>
/// An enemy of a wave.
/// </summary>
public class Enemy : EnemyBase
{
    /// <summary>
    /// Set by the wave: bullets pass through it without harm.
    /// </summary>
    [HideInInspector] public bool NoDam;

    public override void TakeDamage(float dam, bool isShowEffect = false)
    {
        if (NoDam)
            return;
        base.TakeDamage(dam, isShowEffect);
    }
}
