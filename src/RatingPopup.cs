using UnityEngine;

/// <summary>
/// Asks the player to rate the game; rating opens the store page and is never asked again.
/// </summary>
public class RatingPopup : PageBase
{
    [SerializeField] private ButtonAnimation _btnRate;
    [SerializeField] private ButtonAnimation _btnLater;

    public override void Awake()
    {
        base.Awake();
        _btnRate.onClick.AddListener(OnRateClick);
        _btnLater.onClick.AddListener(HideToBackToPrePage);
    }

    private void OnRateClick()
    {
        RatingController.Instance.SetRatedMax();
        Application.OpenURL("market://details?id=com.example.spaceshooter");
        HideToBackToPrePage();
    }
}
