using UnityEngine;

/// <summary>
/// A hit box tagged "E": what player and drone bullets touch. It hands their damage to the
/// EnemyBase it belongs to (on the same object or a parent).
/// </summary>
public class EnemyTriggerDam : MonoBehaviour
{
    public EnemyBase EnemyBase;
    /// <summary>
    /// Damage taken through this part is multiplied by it (a weak spot above 1, armour below).
    /// </summary>
    [SerializeField] private float _damScale = 1f;

    private void Awake()
    {
        if (EnemyBase == null)
            EnemyBase = GetComponentInParent<EnemyBase>();
    }

    public void TakeDamage(float dam)
    {
        EnemyBase.TakeDamage(dam * _damScale);
    }
}
