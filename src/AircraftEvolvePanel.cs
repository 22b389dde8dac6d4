/*
 * Shows an aircraft's icon for its current star level or for the next one, reading the selected
 * item from the equipment page every time the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AircraftEvolvePanel : MonoBehaviour
{
    public enum PanelType
    {
        Current,
        Next,
    }

    [SerializeField]
    private Image _aircraftIcon;
    [SerializeField]
    private PanelType _panelType;

    [ContextMenu("Init")]
    private void Init()
    {
        // Run from the context menu; it expects a child named Preview that has an Image.
        _aircraftIcon = transform.Find("Preview").GetComponent<Image>();
    }

    private void OnEnable()
    {
        SetPanel();
    }

    private void SetPanel()
    {
        EquipmentPage equipmentPage = UIManager.Instance.EquipmentPage;
        AircraftDataShow select = (AircraftDataShow)equipmentPage.MainItemSelect;
        // Stars count from one and Next adds one, so three stars picks icon 2 for Current and 3
        // for Next.
        _aircraftIcon.sprite = select.Icons[select.NumberStarShow - 1 + (int)_panelType];
        _aircraftIcon.SetNativeSize();
    }
}
