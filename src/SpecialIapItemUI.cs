using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item of an item pack on sale: its icon and how many; hidden when the pack has no item
/// in its place.
/// </summary>
public class SpecialIapItemUI : MonoBehaviour
{
    [SerializeField] private Image _icon;
    [SerializeField] private Text _txtNumber;

    public void SetupItemUI(ItemGetIap item)
    {
        gameObject.SetActive(item != null);
        if (item == null) return;
        _icon.sprite = item.ItemIcon;
        _txtNumber.text = "x" + PriceShower.ShowPrice(item.Number);
    }
}
