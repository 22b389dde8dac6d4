using Sydelio.Common;
using UnityEngine;

/// <summary>
/// An enemy's shot: one bullet from the enemy toward the player (straight down when there is no
/// player).
/// </summary>
public class EnemyAttack : MonoBehaviour
{
    [SerializeField] private BulletSlowDown _bullet;
    [SerializeField] private float _bulletSpeed = 4f;

    public virtual void Attack()
    {
        Vector2 direct = Vector2.down;
        if (PlayerController.Instance != null && PlayerController.Instance.gameObject.activeInHierarchy)
        {
            direct = PlayerController.Instance.transform.position - transform.position;
        }
        var bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bullet, transform.position, Quaternion.identity);
        bullet.SetSpeed(_bulletSpeed);
        bullet.SetDirect(direct);
    }
}
