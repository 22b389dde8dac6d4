/*
 * Shows or hides the Try and Type buttons depending on whether the card tab is selected and on the
 * level of the shown aircraft.
 */
using UnityEngine;

public class BottomPanelCard : MonoBehaviour
{
    public GameObject Try;
    public GameObject Type;

    private bool _canTry;

    public void ChangeTab()
    {
        // Remembers the tab so CheckTryShip can keep Try hidden on the card tab, so ChangeTab must
        // run first.
        _canTry = EquipmentPage.TypeItemSelected != EquipmentType.Card;
        if (EquipmentPage.TypeItemSelected == EquipmentType.Card)
        {
            Try.SetActive(false);
        }

        Type.SetActive(EquipmentPage.TypeItemSelected == EquipmentType.Card);
    }

    public void DeactiveBtn()
    {
        Try.SetActive(false);
        Type.SetActive(false);
    }

    public void CheckTryShip(IItemShowable haventBuy)
    {
        // Try can only appear for an aircraft whose level is -1, and only off the card tab.
        if (haventBuy is AircraftDataShow aircraft && aircraft.CurrentLevel == -1)
        {
            Try.SetActive(_canTry);
        }
        else
        {
            Try.SetActive(false);
        }
    }
}
