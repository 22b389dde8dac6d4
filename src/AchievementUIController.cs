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
        // Reset each pass, so an empty Data leaves the flag false.
        _hasNotice = false;
        var Data = QuestController.Instance.AchievementData.Achievement;
        var Prog = QuestController.Instance.AchievementProgress;
        for (int i = 0; i < Data.Count; i++)
        {
            if (i == 0)
            {
                UIPrefabs.SetAchievement(i);
            }
            // Entries are reused by index and cloned only when data outgrows the list; surplus
            // entries are left untouched.
            if (i >= AllAchieves.Count)
            {
                var ui = Instantiate(UIPrefabs, transform);
                ui.SetAchievement(i);
                AllAchieves.Add(ui);
            }
            else
                AllAchieves[i].SetAchievement(i);
            var Pr = Prog[i];
            // Prog needs an entry per achievement and Pr.Lvl must index Infor, or this throws.
            if (!_hasNotice && !Pr.IsDone && Pr.Num >= Data[i].Infor[Pr.Lvl].Needed)
            {
                _hasNotice = true;
            }
        }
        UIManager.Instance.AchievementPage.IsHaveAchieve = _hasNotice;
    }
    #endregion
}
