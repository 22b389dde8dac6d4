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
    [SerializeField] private Image _avatar;

    public override void Awake()
    {
        // The home page is the bottom of the page stack and has no back button of its own.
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
    /// The ship shop, which returns here when it closes.
    /// </summary>
    public void OpenShipPage()
    {
        UIManager.ShopClose = ShopClose.ToHome;
        UIManager.Instance.ShopPage.ShowPage();
    }

    public void SetAvatar()
    {
        var avatars = MonoService<GameData>.Instance.AvatarData.AvatarInfor;
        int id = MonoService<GameData>.Instance.PlayerInfo.PlayerProfile.AvatarID;
        _avatar.sprite = avatars[id < avatars.Count ? id : 0].AvatarIcon;
    }
}
