using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily missions: one row per mission of the quest data, and the badge on the home page that
/// shows while a mission can be claimed.
/// </summary>
public class MissionPage : PageBase
{
    [SerializeField] private MissionUI _sampleMission;
    [SerializeField] private List<MissionUI> _lsMission;
    [SerializeField] private GameObject _notice;
    public bool IsHaveMission;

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

    /// <summary>
    /// Refreshes the rows (cloning the sample when the data outgrows them) and the badge.
    /// </summary>
    public void CheckNotice()
    {
        var data = QuestController.Instance.MissionData.Mission;
        var prog = QuestController.Instance.NewMissionProgress;
        IsHaveMission = false;
        for (int i = 0; i < data.Count; i++)
        {
            if (i >= _lsMission.Count)
            {
                _lsMission.Add(Instantiate(_sampleMission, _sampleMission.transform.parent));
            }
            _lsMission[i].SetMission(i);
            if (!IsHaveMission && !prog[i].IsDone && prog[i].Num >= data[i].Infor[prog[i].Lvl].Needed)
            {
                IsHaveMission = true;
            }
        }
        _notice.SetActive(IsHaveMission);
    }
}
