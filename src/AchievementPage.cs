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
