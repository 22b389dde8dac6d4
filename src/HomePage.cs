using System;
using Analytic;
using Spine.Unity;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first page of the menu: the player's avatar, the equipped ship on show, and the badges of
/// the spin and treasure buttons. Its buttons open the other pages.
/// </summary>
public class HomePage : PageBase
{
    public HomeMainPanel MainPanel;
    public GameObject NotifiSpin;
    public GameObject NotifiTreasure;
    public VipPopup VipPopup;
    /// <summary>
    /// The button that opens the give-away popup for a reward video.
    /// </summary>
    public GameObject BtnWatchAds;
    [SerializeField] private Image _avatar;
    [SerializeField] private PackController _packController;
    [SerializeField] private ButtonAnimation _btnPackBackground;

    public override void Awake()
    {
        // The home page is the bottom of the page stack and has no back button of its own.
        // A tap beside the open pack list closes it.
        _btnPackBackground.onClick.AddListener(TurnOffPack);
        _btnPackBackground.gameObject.SetActive(false);
        // Taps on the menu buttons (BtnPlay, BtnEquipment, ...) go to the analytics log under
        // their MenuButton, and a tap on the avatar under Profile.
        foreach (Transform child in transform)
        {
            MenuButton button;
            if (child.name.StartsWith("Btn") && Enum.TryParse(child.name.Substring(3), out button))
                child.GetComponent<ButtonAnimation>().onClick.AddListener(() => Tracking.LogMenuButton(button));
        }
        _avatar.GetComponent<ButtonAnimation>().onClick.AddListener(() => Tracking.LogMenuButton(MenuButton.Profile));
    }

    public override void ShowPage()
    {
        base.ShowPage();
        SetAvatar();
        UIManager.Instance.TopBarController.gameObject.SetActive(true);
    }

    /// <summary>
    /// Back on the home page stays on it.
    /// </summary>
    public override void HideToBackToPrePage()
    {
    }

    /// <summary>
    /// After a give-away is claimed, the watch-ads button shows again only while a video is ready.
    /// </summary>
    public void ResetWatchAds()
    {
        BtnWatchAds.SetActive(Ads.HasRewardVideo());
    }

    /// <summary>
    /// The ship shop, where ships are upgraded (the start page's Upgrade answer); it returns here
    /// when it closes.
    /// </summary>
    public void OpenShipPage()
    {
        UIManager.ShopClose = ShopClose.ToHome;
        if (UIManagerStatic.PageStack.Count > 0)
            UIManagerStatic.PageStack.Peek().HideToNextToNewPage();
        UIManager.Instance.ShopPage.ShowPage();
    }

    public void SetAvatar()
    {
        var avatars = MonoService<GameData>.Instance.AvatarData.AvatarInfor;
        int id = MonoService<GameData>.Instance.PlayerInfo.PlayerProfile.AvatarID;
        _avatar.sprite = avatars[id < avatars.Count ? id : 0].AvatarIcon;
    }

    /// <summary>
    /// The sale packs open over the page, with a dark background behind them.
    /// </summary>
    public void ShowPack(Transform packs)
    {
        _btnPackBackground.gameObject.SetActive(true);
        _btnPackBackground.transform.SetAsLastSibling();
        packs.SetAsLastSibling();
    }

    public void TurnOffPack()
    {
        _btnPackBackground.gameObject.SetActive(false);
        _packController.TurnOffSale();
    }

    /// <summary>
    /// After a purchase: a bought pack leaves the list, and the sale button goes when none is left.
    /// </summary>
    public void CheckShowSale()
    {
        _packController.CheckShowSale(false);
    }
}
