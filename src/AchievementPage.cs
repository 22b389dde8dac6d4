using UnityEngine;

/// <summary>
/// The achievements: the rows are the controller's; the badge on the home page shows while a tier
/// can be claimed.
/// </summary>
public class AchievementPage : PageBase
{
    [SerializeField] private AchievementUIController _achievements;
    [SerializeField] private GameObject _notice;
    public bool IsHaveAchieve;

    private void Start()
    {
        // The home page's badge is set as the page wakes with the scene, before the page opens.
        CheckNotice();
    }

    public override void ShowPage()
    {
        base.ShowPage();
        CheckNotice();
    }

    public void CheckNotice()
    {
        _achievements.CheckNotice();
        _notice.SetActive(IsHaveAchieve);
    }
}
