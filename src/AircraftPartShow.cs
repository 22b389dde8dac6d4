/*
 * Shows the evolve part that a level awards, for a ship or a drone depending on the serialized
 * _aircraft value, and shows a tooltip naming the aircraft it evolves while pressed. ShowPart must
 * run before any press, because OnPointerDown reads the level data that ShowPart stores. Both
 * methods look up the icon and name in the ship or drone upgrade list by the level's evolve id.
 */
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AircraftPartShow : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] Aircraft _aircraft;
    [SerializeField] Text _txtNum;
    [SerializeField] Image _partIcon;
    [SerializeField] GameObject _checkedPanel;
   

    
    LevelData _lvlData;
    /// <summary>
    /// Editor context-menu helper that fills the serialized references from child objects found by
    /// name; a missing child makes the chained GetComponent or gameObject call throw.
    /// </summary>
    [ContextMenu("Init")]
    void Init()
    {

        _txtNum = transform.Find("txtCurrent").GetComponent<Text>();
        _partIcon = transform.Find("ImgIcon").GetComponent<Image>();
        _checkedPanel = transform.Find("Checked").gameObject;
    }

    public void ShowPart(LevelData lvlData, int lvlSelect)
    {
        _lvlData = lvlData;
        // The checked mark shows only for levels already passed: with CurrentLevel 5, level 3
        // shows it and level 5 does not.
        _checkedPanel.SetActive(lvlSelect < MonoService<GameData>.Instance.PlayerInfo.CurrentLevel);
        if (_aircraft == Aircraft.Ship)
        {
            SetPartShow(lvlData.EvolveShipNum, MonoService<GameData>.Instance.ShipsUpgradeData.Ships[lvlData.EvolveShipId].EvolveItemIcon);
        }
        else
        {
            SetPartShow(lvlData.EvolveDroneNum, MonoService<GameData>.Instance.DronesUpgradeData.Drones[lvlData.EvolveDroneId].EvolveItemIcon);
        }
    }

    void SetPartShow(int number, Sprite icon)
    {
        _txtNum.text = number.ToString();
        _partIcon.sprite = icon;
        _partIcon.SetNativeSize();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        var name = _aircraft == Aircraft.Ship
            ? MonoService<GameData>.Instance.ShipsUpgradeData.Ships[_lvlData.EvolveShipId].Name
            : MonoService<GameData>.Instance.DronesUpgradeData.Drones[_lvlData.EvolveDroneId].Name;
        UIManager.Instance.StartPage.ItemPage.SetItemInfor(transform, true, $"Use to evolve\n{name}");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        UIManager.Instance.StartPage.ItemPage.SetItemInfor(transform, false, string.Empty);
    }

    private enum Aircraft
    {
        Ship, Drone
    }
}
