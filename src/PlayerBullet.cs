using UnityEngine;
using Sydelio.Common;

/// <summary>
/// A ship's bullet: carries the damage and the ship it came from, hits the first enemy, gift box or
/// shield it touches and goes back to the bullet pool.
/// </summary>
public class PlayerBullet : MonoBehaviour
{
    public float Dam;
    public int PlayerId;
    protected Transform Trans;
    private SpriteRenderer _render;

    protected virtual void Awake()
    {
        Trans = transform;
        _render = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// A null icon keeps the sprite the bullet already shows.
    /// </summary>
    public void InitBullet(float dam, int playerId, Sprite icon = null)
    {
        Dam = dam;
        PlayerId = playerId;
        if (icon != null)
        {
            _render.sprite = icon;
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D coll)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (coll.tag.Equals("Shield"))
        {
            coll.GetComponent<BossShield>().TakeDamage(Dam);
        }
        else if (coll.tag.Equals("E"))
        {
            coll.GetComponent<EnemyTriggerDam>().TakeDamage(Dam);
        }
        else if (coll.tag.Equals("R"))
        {
            coll.GetComponent<EnemyBase>().TakeDamage(Dam);
        }
        else if (coll.tag.Equals("G"))
        {
            coll.GetComponent<GiftBox>().OnHitBullet(Dam);
        }
        else
        {
            return;
        }
        Singleton<EffectPool>.Instance.Pool.Spawn(GameConfig.Instance.PlayerBulletHitEffects[PlayerId], Trans.position);
        Singleton<BulletPool>.Instance.Pool.Despawn(Trans);
    }
}
