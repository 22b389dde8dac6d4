/*
 * Holds a fixed set of ItemShow slots taken from the object's children, fills them from a data
 * list while hiding unused slots, and passes selection refresh and the show callback to every
 * slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GroupRecycle : MonoBehaviour
{
    [HideInInspector]
    public Transform Trans;
    public ItemShow[] Items;

    private RectTransform _rectTrans;
    private int _indexGroup;

    /// <summary>
    /// Falls back to a fresh lookup until Awake has cached the RectTransform.
    /// </summary>
    public RectTransform RectTrans => _rectTrans ?? GetComponent<RectTransform>();

    public int IndexGroup
    {
        set => _indexGroup = value;
    }

    private void Reset()
    {
        // Builds one slot per direct child, in child order; a child without ItemShow leaves a null
        // entry.
        Items = new ItemShow[transform.childCount];
        for (var i = 0; i < transform.childCount; i++)
        {
            Items[i] = transform.GetChild(i).GetComponent<ItemShow>();
        }
    }

    private void Awake()
    {
        Trans = transform;
        _rectTrans = GetComponent<RectTransform>();
    }

    public void UpdateAllItem()
    {
        for (var i = 0; i < Items.Length; i++)
        {
            Items[i].UpdateSelectedOrNot();
        }
    }

    public void ChangeItem(List<IItemShowable> itemShow, int index)
    {
        for (var i = 0; i < Items.Length; i++)
        {
            // Slot i shows item i, so with 5 slots and 3 items slots 3 and 4 are hidden, and a
            // null list hides every slot.
            var active = itemShow != null && i < itemShow.Count;
            Items[i].gameObject.SetActive(active);
            if (active)
            {
                Items[i].Data = itemShow[i];
            }
        }
    }

    public void SetupShowData(Action<IItemShowable> itemShow)
    {
        for (var i = 0; i < Items.Length; i++)
        {
            Items[i].SetShowData(itemShow);
        }
    }
}
