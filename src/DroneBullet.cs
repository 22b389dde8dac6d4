/*
 * Applies a drone bullet's damage to what it touches, choosing the target component by the
 * collider's tag. It then shows a pooled hit effect and either returns itself to the drone bullet
 * pool or leaves its removal to OnDie.
 */
using System;
using UnityEngine;

public class DroneBullet : MonoBehaviour
{
    public float Dam;

    public GameObject HitEnemyEffect;

    public System.Action OnDie;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Stops a bullet that is already inactive, for example after being despawned, from
        // handling another contact.
        if (!gameObject.activeInHierarchy)
            return;

        if (coll.tag.Equals("Shield"))
        {
            coll.GetComponent<BossShield>().TakeDamage(Dam);
        }

        if (coll.tag.Equals("E"))
        {
            coll.GetComponent<EnemyTriggerDam>().EnemyBase.TakeDamage(Dam);
        }


        if (coll.tag.Equals("R"))
        {
            coll.GetComponent<EnemyBase>().TakeDamage(Dam);
        }

        if (coll.tag.Equals("G"))
        {
            coll.GetComponent<GiftBox>().OnHitBullet(Dam);
        }

        // The hit effect and removal run on every trigger contact, including tags that match no
        // damage branch.
        Transform effect = Sydelio.Common.Singleton<EffectPool>.Instance.Pool.Spawn(HitEnemyEffect).transform;
        effect.position = transform.position;

        // A set OnDie replaces the default despawn, so whoever assigned it decides how the bullet
        // is removed.
        if(OnDie == null)
            Sydelio.Common.Singleton<DroneBulletPool>.Instance.Pool.Despawn(transform);
        else
            OnDie();
    }
}
