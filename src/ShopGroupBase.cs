using UnityEngine;

/// <summary>
/// A list of shop items: ItemPrefab is the first item, and the others are made as its copies
/// beside it.
/// </summary>
public class ShopGroupBase : MonoBehaviour
{
    public GameObject ItemPrefab;
}
