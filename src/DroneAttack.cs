using UnityEngine;
using Sydelio.Common;

/// <summary>
/// A drone beside the ship: shows itself when it starts attacking and fires a bullet from the drone
/// bullet pool every FireRate seconds with the damage of its level.
/// </summary>
public class DroneAttack : MonoBehaviour
{
    [SerializeField]
    protected GameObject BulletPrefab;
    protected float FireRate = 1;
    protected float Damage;
    private bool _isAttacking;
    private float _attackTime;

    public void SetAttackData(float fireRate, float damage)
    {
        FireRate = fireRate;
        Damage = damage;
    }

    public void StartAttack()
    {
        gameObject.SetActive(true);
        _isAttacking = true;
    }

    public void StopAttack()
    {
        _isAttacking = false;
    }

    public void Hide()
    {
        StopAttack();
        gameObject.SetActive(false);
    }

    protected virtual void Update()
    {
        if (!_isAttacking)
        {
            return;
        }
        if (Time.time - _attackTime > FireRate)
        {
            _attackTime = Time.time;
            Attack();
        }
    }

    public virtual void Attack()
    {
        var bullet = Singleton<DroneBulletPool>.Instance.Pool.Spawn(BulletPrefab, transform.position, Quaternion.identity);
        bullet.GetComponent<DroneBullet>().Dam = Damage;
    }
}
