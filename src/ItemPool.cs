/*
 * Hands out dropped items from the pool, loading the item prefab on the first spawn and keeping it
 * for later ones.
 */
using Sydelio;
using UnityEngine;

/// <summary>
/// The items dropped in play.
/// </summary>
public class ItemPool : PoolBase<ItemPool>
{
    private const string ItemPath = "Prefabs/Items/Item";
    private ItemBase _item;

    public ItemBase SpawnItem()
    {
        // A load that returns null leaves _item null, so the next spawn tries to load it again.
        if (_item == null)
            _item = ResourceLogger.Load<ItemBase>(ItemPath);
        return Pool.Spawn(_item);
    }
}
