/*
 * Hosts the pre-game item page, the buy popup and the combat power warning. Back actions are
 * routed so that an open popup or warning returns to the item view before the page itself is left.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class StartPage : PageBase
{
    public CombatPowerAnnoune WarningCp;
    public SelectItemStartGameUI ItemPage;
    public PopupBuyItem PopupBuyItem;
    public override void Awake()
    {
        // The item page's back button goes through this page's override, so it too closes an open
        // popup or warning first.
        ItemPage.BackButton = HideToBackToPrePage;
        WarningCp.OnUpgradeClick = OpenUpgradePage;
        base.Awake();
    }

    private void Start()
    {
        // Replaces any earlier back listeners, so a tap closes an open buy popup through the
        // popup's own exit.
        _btnBack.onClick.RemoveAllListeners();
        _btnBack.onClick.AddListener(TapToBack);
    }

    void TapToBack()
    {
        if (this.PopupBuyItem.gameObject.activeInHierarchy)
        {
            this.PopupBuyItem.OnBtnExitClick();
        }
        else
        {
            HideToBackToPrePage();
        }
    }
    
    public override void ShowPage()
    {
        // Every show resets to the item view with the popup and warning hidden.
        ShowItemPage();
        base.ShowPage();
    }

    void ShowItemPage()
    {
        ItemPage.gameObject.SetActive(true);
        PopupBuyItem.gameObject.SetActive(false);
        WarningCp.gameObject.SetActive(false);
    }

    public void ShowWanring()
    {
        WarningCp.SetData();
        WarningCp.gameObject.SetActive(true);
    }

    public void OpenUpgradePage()
    {
        // The page itself goes back, not only the warning that the override would close.
        base.HideToBackToPrePage();
        UIManager.Instance.HomePage.OpenShipPage();
    }
    public override void HideToBackToPrePage()
    {
        if ((this.PopupBuyItem != null && this.PopupBuyItem.gameObject.activeInHierarchy) ||
            (WarningCp != null && WarningCp.gameObject.activeInHierarchy))
        {
            ShowItemPage();
            return;
        }
        base.HideToBackToPrePage();
    }
}
