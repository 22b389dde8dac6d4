using Sydelio.Common;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A gift box of a gift box wave (tagged "G"): it drifts down; shot open, it drops an item.
/// onDisappear runs when it is opened or has left the screen.
/// </summary>
public class GiftBox : MonoBehaviour
{
    public UnityEvent onDisappear = new UnityEvent();
    [SerializeField] private GameObject _openEffect;

    private float _speed;
    private float _hp;
    private bool _isOpen;

    public void Init(float speed, int hp)
    {
        _speed = speed;
        _hp = hp;
        _isOpen = false;
    }

    public void OnHitBullet(float dam)
    {
        if (_isOpen || !gameObject.activeInHierarchy)
            return;
        _hp -= dam;
        if (_hp <= 0)
        {
            Open();
        }
    }

    private void Open()
    {
        _isOpen = true;
        if (_openEffect != null)
        {
            var effect = Singleton<EffectPool>.Instance.Pool.Spawn(_openEffect, transform.position, Quaternion.identity).transform;
            DG.Tweening.DOVirtual.DelayedCall(1f, () => { if (effect != null) Singleton<EffectPool>.Instance.Pool.Despawn(effect); }, false);
        }
        // Any of the items: a bomb or a bullet level.
        ItemBase item = Singleton<ItemPool>.Instance.SpawnItem();
        item.transform.position = transform.position;
        item.SetItem(Random.Range(0, System.Enum.GetValues(typeof(ItemType)).Length));
        Disappear();
    }

    private void Update()
    {
        if (_isOpen)
            return;
        transform.position += Vector3.down * _speed * Time.deltaTime;
        if (transform.position.y < -GameConfig.Instance.BulletMoveRangY - 2f)
        {
            Disappear();
        }
    }

    private void Disappear()
    {
        _isOpen = true;
        onDisappear.Invoke();
        onDisappear.RemoveAllListeners();
        Singleton<EnemyPool>.Instance.Pool.Despawn(transform);
    }
}
