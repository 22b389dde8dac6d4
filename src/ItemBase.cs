using Sydelio.Common;
using UnityEngine;

/// <summary>
/// An item that an enemy or a gift box drops (ItemType by its number): it falls, and the player
/// takes it by touching it. A bomb goes to the player's bombs, the others raise the bullet level.
/// </summary>
public class ItemBase : MonoBehaviour
{
    public ItemType Type;
    [SerializeField] private float _fallSpeed = 1.5f;
    [SerializeField] private int _maxBulletLevel = 10;

    public void SetItem(int itemId)
    {
        Type = (ItemType)itemId;
    }

    private void Update()
    {
        transform.position += Vector3.down * _fallSpeed * Time.deltaTime;
        if (transform.position.y < -GameConfig.Instance.BulletMoveRangY - 2f)
        {
            Singleton<ItemPool>.Instance.Pool.Despawn(transform);
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        var player = PlayerController.Instance;
        if (player == null || coll.gameObject != player.gameObject || !gameObject.activeInHierarchy)
            return;

        if (Type == ItemType.Bomb)
        {
            MonoService<GameData>.Instance.PlayerInfo.AddItem(PlayerItemIndex.BOMB, 1);
        }
        else if (player.PlayerBulletLevel < _maxBulletLevel)
        {
            player.PlayerBulletLevel++;
            player.ShowLevelUpEffect();
        }
        Singleton<ItemPool>.Instance.Pool.Despawn(transform);
    }
}
