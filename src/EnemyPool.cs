using Sydelio;
using UnityEngine;

/// <summary>
/// The enemies, bosses, rocks and gift boxes in play. Rocks come in three sizes, each from its
/// folder of prefabs.
/// </summary>
public class EnemyPool : PoolBase<EnemyPool>
{
    public enum RockType { Small, Normal, Big }

    private const string GiftBoxPath = "Prefabs/Items/GiftBox";
    private const string RockPath = "Prefabs/Rocks/";

    private GameObject _giftBox;
    private readonly GameObject[][] _rocks = new GameObject[3][];

    public GameObject SpawnGiftBox()
    {
        if (_giftBox == null)
            _giftBox = ResourceLogger.Load<GameObject>(GiftBoxPath);
        return Pool.Spawn(_giftBox);
    }

    public GameObject SpawnRandomRock(RockType rockType)
    {
        var rocks = _rocks[(int)rockType];
        if (rocks == null)
        {
            rocks = ResourceLogger.LoadAll<GameObject>(RockPath + rockType);
            _rocks[(int)rockType] = rocks;
        }
        return Pool.Spawn(rocks[Random.Range(0, rocks.Length)]);
    }
}
