/*
 * Fills a rank panel with the player's strongest aircraft on each enable: icon, name, combat
 * power, win rate and level. Its index in ShipsUpgradeData, found by name, also indexes the ship
 * records in CurrentAircraftData, so both lists must share one order.
 */
using Belmevia;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class AircraftUpdateRank : MonoBehaviour
{
	[SerializeField]
	private Image _aircraftShip;

	[SerializeField]
	private Text _aircraftName;

	[SerializeField]
	private Text _power;

	[SerializeField]
	private Text _winrate;

	[SerializeField]
	private Text _level;

	private void OnEnable()
	{
		ShipUpgradeData strongestAircraft = MonoService<GameData>.Instance.GetStrongestAircraft();
		int index = MonoService<GameData>.Instance.ShipsUpgradeData.GetIndex(strongestAircraft.Name);
		ShipDataInfor shipDataInfor = MonoService<GameData>.Instance.CurrentAircraftData.Ships[index];
		_aircraftShip.sprite = strongestAircraft.Icon;
		GameHelper.SetSizeFollowWidth(_aircraftShip, 120);
		_aircraftName.text = strongestAircraft.Name;
		// Level 0 shows the base CombatPower; level 3 reads Levels[2], since the level table
		// starts at level 1.
		_power.text = ((shipDataInfor.Level >= 1) ? strongestAircraft.Levels[shipDataInfor.Level - 1].CombatPower : strongestAircraft.CombatPower).ToString();
		// With no fights recorded the rate shows 100 % instead of dividing by zero; 7 wins of 10
		// fights shows 70 %, no wins of 3 shows 0 %.
		_winrate.text = ((shipDataInfor.Fight != 0) ? ((float)shipDataInfor.Win / shipDataInfor.Fight * 100f).ToString("#,##0") + " %" : "100 %");
		_level.text = shipDataInfor.Level.ToString();
	}
}
