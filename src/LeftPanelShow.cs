/*
 * Routes the selected item by its runtime type to the card or aircraft panel, hiding the other
 * one, and sets the equip button's colour, label and whether it can be clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftPanelShow : MonoBehaviour
{
	public LeftPanelCard CardShow;
    public LeftPanelAircraft AircraftShow;

    [SerializeField]
    private ButtonAnimation _btaEquip;

	public void UpdateInformation(IItemShowable item)
	{
		if (item is AircraftDataShow) {
            CardShow.ShowInformation(null);
            AircraftShow.ShowInformation(item);
		} else if (item is CardInfo) {
			CardShow.ShowInformation(item);
            AircraftShow.ShowInformation(null);
		} else {
			CardShow.ShowInformation(null);
			AircraftShow.ShowInformation(null);
		}

		_btaEquip.gameObject.SetActive(item != null);

		// Null items and aircraft with CurrentLevel of -1 or less show LOCKED. An equipped ship
		// gets a grey, disabled EQUIP. Other equipped items show UNEQUIP, which EquipItem treats
		// as a toggle.
		bool isZeroStar = false;
		if (item == null)
			isZeroStar = true;
		if(item is AircraftDataShow) {
			AircraftDataShow aircraft = item as AircraftDataShow;
			if(aircraft.CurrentLevel <= -1)
				isZeroStar = true;
		}
		if (isZeroStar)
		{
			SetEquipBtn(Color.gray, "LOCKED", false);
		}
		else if (EquipmentPage.TypeItemSelected == EquipmentType.Ship)
		{
				SetEquipBtn(item.IsEquip ? Color.gray : Color.white, "EQUIP", !item.IsEquip);
		}
		else
		{
			SetEquipBtn(Color.white, item.IsEquip ? "UNEQUIP" : "EQUIP", true);
		}
	}


	private void SetEquipBtn(Color color, string descript, bool interactable)
	{
		_btaEquip.GetComponent<Image>().color = color;
		_btaEquip.GetComponentInChildren<Text>().text = descript;
		_btaEquip.interactable = interactable;

	}
}
