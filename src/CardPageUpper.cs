/*
 * Switches the upper card page between an information view, made of the left and right panels, and
 * an upgrade view, carrying the current item across each time it swaps.
 */
using UnityEngine;

public class CardPageUpper : MonoBehaviour
{
    public RightPanelShow RightPanel;
    public LeftPanelShow LeftPanel;
    public CardUpgradePanel UpgradePanel;

    public void UpdateInformation(IItemShowable item)
    {
        RightPanel.UpdateInformation(item);
        LeftPanel.UpdateInformation(item);
    }

    /// <summary>
    /// Passes back the upgrade panel's answer on whether the item was added.
    /// </summary>
    public bool AddItemToIngredient(IItemShowable item)
    {
        return UpgradePanel.AddItemToIngredient(item);
    }

    public void OpenUpgrade()
    {
        // The equipment page leaves information mode before the upgrade panel takes the left
        // panel's card as its main item.
        UIManager.Instance.EquipmentPage.ShowUperInfomation(false);
        var item = LeftPanel.CardShow.Data;
        UpgradePanel.gameObject.SetActive(true);
        UpgradePanel.SetMainData(item);
        RightPanel.gameObject.SetActive(false);
        LeftPanel.gameObject.SetActive(false);
    }

    public void OpenInfomation()
    {
        UIManager.Instance.EquipmentPage.ShowUperInfomation(true);
        // Takes the item back from the upgrade panel, so the information panels show whichever
        // card it last held.
        var item = UpgradePanel.MainItem.Data;
        RightPanel.UpdateInformation(item);
        LeftPanel.UpdateInformation(item);
        UpgradePanel.gameObject.SetActive(false);
        RightPanel.gameObject.SetActive(true);
        LeftPanel.gameObject.SetActive(true);
    }
}
