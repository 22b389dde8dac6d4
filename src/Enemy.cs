using UnityEngine;

/// <summary>
/// An enemy of a wave. Index is its EnemyId, the row of EnemiesData and the number of its prefab
/// (id 0 is "Prefabs/Enemies/Enemy1").
/// </summary>
public class Enemy : EnemyBase
{
    public int Index;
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
