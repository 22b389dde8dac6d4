/*
 * Handles hits the same way as a piercing player bullet, passing on after every non-shield hit.
 * Each such hit cuts the remaining damage by a tenth, so 20 becomes 18, then 16.2.
 */
using UnityEngine;
using Sydelio.Common;
public class Player8SpecialBullet : PlayerBullet
{
    protected override void OnTriggerEnter2D(Collider2D coll)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        // A shield stops this bullet: it is despawned here rather than passing on.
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

        Dam -= Dam * 0.1f;
    }
}
