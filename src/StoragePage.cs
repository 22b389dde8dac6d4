/*
 * Builds the storage list once in Start from the ship, drone, start item and skip item data, in
 * that order. Each time the page is enabled, every entry is redrawn from the saved data.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class StoragePage : PageBase
{
    [SerializeField] StorageItem _item;
    [SerializeField] List<StorageItem> _lsItem;
    [SerializeField] ScrollRect _scrollRect;
    [SerializeField] bool _isCreatedItem;
    public Sprite EndlessItemIcon;
    [SerializeField] Transform _inforPanel;

    private void Start()
    {
        CreateItem();
    }

    private void OnEnable()
    {
        UpdateItem();
    }

    /// <summary>
    /// Adds lsCount entries of one type; with isFirst, the serialized template itself becomes entry
    /// 0 and the rest are clones under its parent. With 3 ships and 2 drones, the template shows
    /// ship 0 and four clones show ships 1 and 2 and drones 0 and 1.
    /// </summary>
    void CreateItem(int lsCount, AllRewardType type, bool isFirst = false)
    {
        for (int i = 0; i < lsCount; i++)
        {
            if (isFirst && i == 0)
            {
                _item.SetItem(type, i);
                _lsItem.Add(_item);
            }
            else
            {
                var baseItem = Instantiate(_item, _item.transform.parent);
                baseItem.SetItem(type, i);
                _lsItem.Add(baseItem);
            }
        }
    }


    void CreateItem()
    {
        
        // A new list, so any serialized contents are dropped before building.
        _lsItem = new List<StorageItem>();
        var ship = MonoService<GameData>.Instance.ShipsUpgradeData;
        var drone = MonoService<GameData>.Instance.DronesUpgradeData;
        var startItem = MonoService<GameData>.Instance.StartItemData;
        var endless = MonoService<GameData>.Instance.EndlessData;
        CreateItem(ship.Ships.Count, AllRewardType.ShipPart, true);
        CreateItem(drone.Drones.Count, AllRewardType.DronePart, false);
        CreateItem(startItem.Items.Count, AllRewardType.IngameItem, false);
        CreateItem(endless.SkipItems.Count, AllRewardType.SkipEndless, false);
        _isCreatedItem = true;
        // A value of 1 is the top of the scroll view.
        _scrollRect.verticalNormalizedPosition = 1f;
    }

    void UpdateItem()
    {
        // Does nothing until CreateItem has run and set the flag.
        if (_isCreatedItem)
        {
            for (int i = 0; i < _lsItem.Count; i++)
            {
                _lsItem[i].SetItem(_lsItem[i].Type, _lsItem[i].Id);
            }
        }
    }
    public void SetItemInfor(Transform item, string infor, bool isActive = true)
    {
        _inforPanel.gameObject.SetActive(isActive);
        if (isActive)
        {
            _inforPanel.GetComponentInChildren<Text>().text = infor;
            _inforPanel.position = item.position + Vector3.up * 1.5f;
        }
    }
}
