/*
 * Shows the selected aircraft in the left panel: its icon, short info, and an arrow comparing its
 * combat power with the equipped aircraft of the same kind. ShowInformation stores the item and
 * runs SetupUI, which calls SetShowCp. The upgrade effect is switched on by PlayUpgradeEfx and off
 * again on each enable.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class LeftPanelAircraft : MonoBehaviour
{
	private IItemShowable _data;

	[SerializeField]
	private Text _combatPower;

	[SerializeField]
	private Image _imgAircraft, _compareIcon;
	private RectTransform _rectAircraft;
	[SerializeField]
	private ParticleSystem _upgradeEfx;

	[SerializeField] 
	private float _widthImgAirCraft = 200;
	private void Awake()
	{
		_rectAircraft = _imgAircraft.GetComponent<RectTransform>();
	}

	private void OnEnable()
	{
		_upgradeEfx.gameObject.SetActive(false);
	}

	private void SetupUI()
	{
		// Fetched here as well because Awake does not run while the object is inactive.
		if (_rectAircraft == null)
		{
			_rectAircraft = _imgAircraft.GetComponent<RectTransform>();
		}
		_combatPower.text = _data.GetShortInfo;
		SetShowCp();
		_imgAircraft.sprite = _data.IconShow;
		_imgAircraft.SetNativeSize();
		// Drones are scaled to a fixed width while keeping the aspect ratio. A native 400×300
		// image with width 200 gives a ratio of 0.5 and a size of 200×150.
		if (EquipmentPage.TypeItemSelected == EquipmentType.Drone)
		{
			float ratio = _widthImgAirCraft / _rectAircraft.sizeDelta.x;
			_rectAircraft.sizeDelta = new Vector2(_widthImgAirCraft, _rectAircraft.sizeDelta.y * ratio);
		}
	}

	private void SetShowCp()
	{
		AircraftData infoAircraft = GameData.Instance.CurrentAircraftData;
		PlayerInfo playerInfo = GameData.Instance.PlayerInfo;
		List<ShipDataInfor> dataAircraft= EquipmentPage.TypeItemSelected == EquipmentType.Drone
			? infoAircraft.Drones
			: infoAircraft.Ships;
		int cpAircraftEquip = 0;

		if (EquipmentPage.TypeItemSelected == EquipmentType.Drone)
		{
			// With no drone equipped, cpAircraftEquip stays 0, so any shown drone with positive
			// power gets the green arrow.
			if (playerInfo.IndexDrone >= 0)
			{
				cpAircraftEquip = GameData.Instance.DronesUpgradeData.Drones[playerInfo.IndexDrone]
					.GetBase(dataAircraft[playerInfo.IndexDrone].Level).CombatPower;
			}
		}
		else
		{
			cpAircraftEquip = GameData.Instance.ShipsUpgradeData.Ships[playerInfo.IndexShip]
				.GetBase(dataAircraft[playerInfo.IndexShip].Level).CombatPower;
		}

		
		// The cast needs an AircraftDataShow, and LeftPanelShow routes only those here.
		AircraftDataShow info = (AircraftDataShow)_data;
		int cpAircraftShow = int.Parse(info.GetCp(0));

		if (cpAircraftShow >cpAircraftEquip)
		{
			SetCompareIcon(Color.green, Color.green, 0);
		}
		else if (cpAircraftShow < cpAircraftEquip)
		{
			SetCompareIcon(Color.red, Color.red, 180);
		}
		else
		{
			SetCompareIcon(Color.white, Color.clear, 0);
		}

	}


	private void SetCompareIcon(Color txtColor, Color arrowColor, float rotate)
	{
		_combatPower.color = txtColor;
		_compareIcon.color = arrowColor;
		// Turning 180 on both X and Y equals a half-turn about Z, which points the arrow down.
		_compareIcon.transform.eulerAngles = new Vector3(rotate, rotate, 0);
	}
	

	public void ShowInformation(IItemShowable item)
	{
		if (item == null) {
			gameObject.SetActive(false);
			return;
		}
		if (!gameObject.activeInHierarchy) {
			gameObject.SetActive(true);
		}
		
		_data = item;
		SetupUI();
	}

    public void PlayUpgradeEfx() {
        _upgradeEfx.gameObject.SetActive(true);
    }
}
