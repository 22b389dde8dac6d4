/*
 * Shows one storage entry, picked by type and index: a ship or drone evolve part, a start item or
 * an endless skip item. Pressing the entry shows a tooltip on the storage page. The public SetItem
 * stores Type and Id, so the page can redraw the entry later and the press handler knows what to
 * describe. Icons come from the upgrade and config data, and counts come from the player's saved
 * data.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StorageItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [HideInInspector] public AllRewardType Type;
    [HideInInspector] public int Id;
    [SerializeField] Image _icon;
    [SerializeField] Text _txtNumber, _txtInfor;

    /// <summary>
    /// Fills the icon, count and optional second label; the second label's text is set even when it
    /// is hidden.
    /// </summary>
    void SetItem(Sprite icon, int number, int infor = 0, bool isActiveInfor = false, int sizeWidth = 160)
    {
        _icon.sprite = icon;
        _icon.SetSizeFollowWidth(sizeWidth);
        _txtNumber.text = number.ToString();
        _txtInfor.gameObject.SetActive(isActiveInfor);
        _txtInfor.text = infor.ToString();
    }

    public void SetItem(AllRewardType type, int id)
    {
        Type = type;
        Id = id;
        var info = MonoService<GameData>.Instance.PlayerInfo;
        var ship = MonoService<GameData>.Instance.ShipsUpgradeData;
        var drone = MonoService<GameData>.Instance.DronesUpgradeData;
        var aircraft = MonoService<GameData>.Instance.CurrentAircraftData;
        var startItem = MonoService<GameData>.Instance.StartItemData;
        var endless = MonoService<GameData>.Instance.EndlessData;
        switch (type)
        {
            case AllRewardType.ShipPart:
                // Part counts come from the current aircraft data at the same id as the icon list.
                SetItem(ship.Ships[id].EvolveItemIcon, aircraft.Ships[id].EvolveItemNum, 0, false, 160);
                break;
            case AllRewardType.DronePart:
                SetItem(drone.Drones[id].EvolveItemIcon, aircraft.Drones[id].EvolveItemNum, 0, false, 160);
                break;
            case AllRewardType.IngameItem:
                SetItem(startItem.Items[id].Icon, info.NumberItem[id], 0, false, 160);
                break;
            case AllRewardType.SkipEndless:
                // Skip items share one icon held by the storage page, show their wave count as the
                // second label and use a narrower width of 140.
                SetItem(UIManager.Instance.StoragePage.EndlessItemIcon,
                    info.PLayerEndlessInfor.SkipItemNumber[id],
                    endless.SkipItems[id].Wave, true, 140);
                break;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Start items get no tooltip on press, but release still hides the panel.
        if (Type != AllRewardType.IngameItem)
        {
            string infor;
            if (Type == AllRewardType.SkipEndless)
            {
                var skipItem = MonoService<GameData>.Instance.EndlessData.SkipItems[Id];
                infor = $"+ {skipItem.Wave} waves\n+{skipItem.Score} scores";
                UIManager.Instance.StoragePage.SetItemInfor(transform, infor);
            }
            else
            {
                var name = Type == AllRewardType.ShipPart
                    ? MonoService<GameData>.Instance.ShipsUpgradeData.Ships[Id].Name
                    : MonoService<GameData>.Instance.DronesUpgradeData.Drones[Id].Name;
                infor = $"Use to evolve\n{name}";
                UIManager.Instance.StoragePage.SetItemInfor(transform, infor);
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        UIManager.Instance.StoragePage.SetItemInfor(transform, string.Empty, false);
    }
}
