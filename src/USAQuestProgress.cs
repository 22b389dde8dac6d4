using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Beside a regional package item: its buy button takes clicks only while the sixth ship, which
/// the package unlocks, is still locked.
/// </summary>
public class USAQuestProgress : MonoBehaviour
{
    [SerializeField] private Button _buy;

    private void Start()
    {
        SetUIButton();
    }

    public void SetUIButton()
    {
        var ships = GameData.Instance.CurrentAircraftData.Ships;
        _buy.interactable = ships.Count > 5 && ships[5].Level < 0;
    }
}
