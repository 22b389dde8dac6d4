using Sydelio.Common;
using UnityEngine;

/// <summary>
/// An enemy bullet (tagged "B": the player is hit when it touches one). The kinds of bullet move
/// it; here it goes back to the pool once it leaves the screen.
/// </summary>
public class EnemyBulletMove : MonoBehaviour
{
    public float MoveSpeed = 4f;
    [HideInInspector] public Transform Trans;

    public virtual void Awake()
    {
        Trans = transform;
    }

    public virtual void Update()
    {
        var pos = Trans.position;
        // One unit of margin past the bullets' range, so a bullet is out of sight when it goes.
        if (Mathf.Abs(pos.x) > GameConfig.Instance.BulletMoveRangX + 1f || Mathf.Abs(pos.y) > GameConfig.Instance.BulletMoveRangY + 1f)
        {
            Singleton<EnemyBulletPool>.Instance.Pool.Despawn(Trans);
        }
    }

    /// <summary>
    /// The ship's shield (tagged "PlayerShield") takes the bullet: it goes back to the pool.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("PlayerShield"))
        {
            Singleton<EnemyBulletPool>.Instance.Pool.Despawn(Trans);
        }
    }
}
