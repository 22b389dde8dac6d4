/*
 * Settings popup. Start wires the restore, rate, remove-ads and close buttons. Each enable sets
 * the settings button effect's saturation to 0 when ads are removed and to -1 otherwise. A
 * remove-ads purchase is started only when ads are not already removed. Its success callback sets
 * the flag, informs the VIP controller and sets saturation to 0 directly, because OnEnable does
 * not run again while the popup stays open. Backup and restore hand off to ServerController.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class SettingPopup : PageBase
{
    [SerializeField] private _2dxFX_ColorChange _settingButton;
    [SerializeField] private ButtonAnimation _btnRestore;
    [SerializeField] private ButtonAnimation _btnRate;
    [SerializeField] private ButtonAnimation _btnRemoveAds;
    [SerializeField] private ButtonAnimation _btnTap;
    /// <summary>
    /// A public static field, so any code can change the product id that ButtonRemoveAdsClicked
    /// passes to Buy.
    /// </summary>
    public static string RemoveAdsIap = "com.galaxyattack.removeads";

    private void OnEnable()
    {
        _settingButton._Saturation = GameData.IsRemoveAds ? 0 : -1;
    }

    private void Start()
    {
        _btnRestore.onClick.AddListener(ButtonRestorePurchaseClicked);
        _btnRate.onClick.AddListener(ButtonRateClicked);
        _btnRemoveAds.onClick.AddListener(ButtonRemoveAdsClicked);
        _btnTap.onClick.AddListener(ButtonCloseClicked);
    }

    public void ButtonAchievementClicked()
    {
    }

    public void ButtonLeaderBoardClicked()
    {

    }

    public void BackupData()
    {
        ServerController.Instance.ButtonSave();
    }

    public void RestoreData()
    {
        ServerController.Instance.ButtonLoad();
    }

    public void ButtonRestorePurchaseClicked()
    {
        MonoService<UnityIap>.Instance.RestorePurchases();
    }

    public void ButtonRateClicked()
    {
        // Application.OpenURL gives the store link to the platform, which opens it outside the
        // game.
        Application.OpenURL("market://details?id=com.example.spaceshooter");
    }

    public void ButtonLoginFacebookClicked()
    {

    }

    public void ButtonRemoveAdsClicked()
    {
        if (GameData.IsRemoveAds == false)
        {
            // Only the success callback is given, and null is passed as the third argument.
            MonoService<UnityIap>.Instance.Buy(RemoveAdsIap, RemoveAdsCallBack, null);
        }
    }

    public void ButtonCloseClicked()
    {
        HideToBackToPrePage();
    }

    private void RemoveAdsCallBack()
    {
        GameData.IsRemoveAds = true;
        GameData.Instance.VipController.BoughtRemoveAds();
        _settingButton._Saturation = 0;
    }
}
