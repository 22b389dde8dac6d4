/*
 * Fills the upper part of the sale popup for one pack: line and frame art, the pack name, the
 * single matching ship model, and the bonus rewards. The bonus area switches between a one-item
 * layout and a two-item layout that adds the pack's drone.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class PackTopPanel : MonoBehaviour
{
    [SerializeField] Image _topLine, _botLine, _shipFrame;
    [SerializeField] Text _txtPackName;
    [SerializeField] List<GameObject> _lsShip;

    [Header("one bonus")]
    [SerializeField] GameObject _oneBonus;
    [SerializeField] PackBonusItem _oneItem;

    [Header("two bonus")]
    [SerializeField] GameObject _twoBonus;
    [SerializeField] PackBonusItem _drone, _twoItem;

    private void SetActiveBonus(bool oneBonus, bool twoBonus)
    {
        _oneBonus.SetActive(oneBonus);
        _twoBonus.SetActive(twoBonus);
    }

    public void SetTop(PackType type)
    {
        PackPopup.PackDecor decor = UIManager.Instance.PackPopup.PackDecors[(int)type];
        ShipSalePack shipSalePack = MonoService<GameData>.Instance.PackData.ShipSalePacks[(int)type];

        _topLine.sprite = _botLine.sprite = decor.Line;

        //ship
        _lsShip.ForEach(ship => ship.gameObject.SetActive(false));
        // All ship models are hidden first and then only the one at the pack's enum index is
        // shown, so _lsShip must follow enum order.
        _lsShip[(int)type].gameObject.SetActive(true);

        _txtPackName.text = shipSalePack.PackName;

        _shipFrame.sprite = decor.ShipFrame;

        // Pack types whose enum value is below 2 get the single bonus item. Higher values show the
        // drone looked up by DroneId alongside the bonus.
        if ((int)type < 2)
        {
            SetActiveBonus(true, false);
            _oneItem.SetItem(shipSalePack.BonusReward.Icon, shipSalePack.BonusReward.Number);
        }
        else
        {
            SetActiveBonus(false, true);
            _drone.SetItem(MonoService<GameData>.Instance.DronesUpgradeData.Drones[shipSalePack.DroneId].Icon, 1, false);
            _twoItem.SetItem(shipSalePack.BonusReward.Icon, shipSalePack.BonusReward.Number);
        }
    }

}
