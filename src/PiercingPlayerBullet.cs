/*
 * Lets a bullet pass through what it hits. A shield takes the damage and sends the bullet back to
 * the pool. Any other collider gets a hit effect, takes damage if it is tagged as an enemy or a
 * gift box, and then ReduceDam runs.
 */
using UnityEngine;
using Sydelio.Common;
public class PiercingPlayerBullet : PlayerBullet
{
    protected override void OnTriggerEnter2D(Collider2D coll)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (coll.tag.Equals("Shield"))
        {
            coll.GetComponent<BossShield>().TakeDamage(Dam);
            Singleton<BulletPool>.Instance.Pool.Despawn(Trans);
            return;
        }
        if (coll.tag.Equals("E"))
        {
            coll.GetComponent<EnemyTriggerDam>().TakeDamage(Dam);
        }
        if (coll.tag.Equals("R"))
        {
            coll.GetComponent<EnemyBase>().TakeDamage(Dam);
        }
        else if (coll.tag.Equals("G"))
        {
            coll.GetComponent<GiftBox>().OnHitBullet(Dam);
        }
        Singleton<EffectPool>.Instance.Pool.Spawn(GameConfig.Instance.PlayerBulletHitEffects[PlayerId], coll.transform.position);
        ReduceDam();
    }

    /// <summary>
    /// Dam is scaled by (1 - damReduce), so 0.1 turns 20 into 18. The default 0, which is what the
    /// hit handler passes, leaves it unchanged.
    /// </summary>
    protected virtual void ReduceDam(float damReduce = 0)
    {
        Dam -= Dam * damReduce;
    }
}
