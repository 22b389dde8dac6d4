/*
 * Keeps a list of achievement UI entries matched to the quest controller's achievement data. It
 * also tells the achievement page whether any unfinished achievement has reached its current
 * level's requirement. Start, OnEnable and CheckNotice all run the same refresh, which reuses
 * existing entries, clones the prefab for extra ones, then publishes the flag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class AchievementUIController : MonoBehaviour
{
    [SerializeField] private AchievementUI UIPrefabs;
    [SerializeField] private List<AchievementUI> AllAchieves;
    private bool _hasNotice;
    #region Base
    private void Start()
    {
        FillData();
    }
    private void OnEnable()
    {
        FillData();
    }
    #endregion
    #region Logic
    public void CheckNotice()
    {
        FillData();
    }
    private void FillData()
    {
        // Reset each pass, so an empty achievements list leaves the flag false.
        _hasNotice = false;
        var achievements = QuestController.Instance.AchievementData.Achievement;
        var progresses = QuestController.Instance.AchievementProgress;
        for (int i = 0; i < achievements.Count; i++)
        {
            if (i == 0)
            {
                UIPrefabs.SetAchievement(i);
            }
            // New entries are added and kept, so later passes reuse them; with 3 entries and 5
            // achievements, indices 3 and 4 are instantiated.
            if (i >= AllAchieves.Count)
            {
                var ui = Instantiate(UIPrefabs, transform);
                ui.SetAchievement(i);
                AllAchieves.Add(ui);
            }
            else
                AllAchieves[i].SetAchievement(i);
            var progress = progresses[i];
            // progresses needs an entry per achievement and progress.Lvl must index Infor, or this throws.
            if (!_hasNotice && !progress.IsDone && progress.Num >= achievements[i].Infor[progress.Lvl].Needed)
            {
                // Once set, the short-circuit skips later lookups, while later entries are still
                // refreshed.
                _hasNotice = true;
            }
        }
        UIManager.Instance.AchievementPage.IsHaveAchieve = _hasNotice;
    }
    #endregion
}
