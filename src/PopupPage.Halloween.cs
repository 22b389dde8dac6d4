using Sydelio;
using Sydelio.Common;

/// <summary>
/// The Halloween run's end-of-run popup over the game page; its claim returns to the Halloween
/// page. Joins PopupPage with Halloween mode.
/// </summary>
public partial class PopupPage
{
    [UnityEngine.SerializeField] private HalloweenEndgamePopup _halloweenPopup;

    partial void AwakeHalloween()
    {
        _halloweenPopup.gameObject.SetActive(false);
        _halloweenPopup.OnClaimClick = ClaimHalloween;
    }

    /// <summary>
    /// The ship is lost: the popup adds the run's pumpkins to the inventory as it opens.
    /// </summary>
    public void ShowHalloweenPopup()
    {
        ShowOnly(_halloweenPopup.gameObject);
        _halloweenPopup.gameObject.SetActive(true);
    }

    private void ClaimHalloween()
    {
        UIManager.ActionLoadPage = () =>
        {
            UIManager.Instance.HalloweenPage.ShowPage();
        };
        BackToMenu();
    }
}
