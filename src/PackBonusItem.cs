using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One bonus of a sale pack on the pack popup: its icon and how many.
/// </summary>
public class PackBonusItem : MonoBehaviour
{
    [SerializeField] private Image _icon;
    [SerializeField] private Text _txtNumber;

    /// <summary>
    /// isShowNumber false hides the count (a drone comes alone).
    /// </summary>
    public void SetItem(Sprite icon, int number, bool isShowNumber = true)
    {
        _icon.sprite = icon;
        _txtNumber.text = "x" + PriceShower.ShowPrice(number);
        _txtNumber.gameObject.SetActive(isShowNumber);
    }
}
