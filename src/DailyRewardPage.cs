using System;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A day's reward of the daily calendar: Number of Type (ExtendId names the item, card, ship...).
/// </summary>
[Serializable]
public class DailyRewardInfor
{
    public AllRewardType Type;
    public int ExtendId;
    public int Number;
    public Sprite Icon;
}

/// <summary>
/// The rewards of the calendar's days; day i of the 28 gives Rewards[i % Rewards.Count].
/// </summary>
public class DailyRewardData : ScriptableObject
{
    public List<DailyRewardInfor> Rewards;
}

/// <summary>
/// The daily reward calendar: today's reward is claimed once a day, and the calendar moves on to
/// the next day after that (UserDailyRewardInfor keeps the days).
/// </summary>
public class DailyRewardPage : PageBase
{
    [SerializeField] private Text _txtDay;
    [SerializeField] private Text _txtReward;
    [SerializeField] private ButtonAnimation _btnClaim;
    private DailyRewardData _data;

    public override void Awake()
    {
        base.Awake();
        _data = Resources.Load<DailyRewardData>("Datas/DailyRewardData");
        _btnClaim.onClick.AddListener(Claim);
    }

    public override void ShowPage()
    {
        base.ShowPage();
        UpdateDay();
    }

    private DailyRewardInfor TodayReward
    {
        get { return _data.Rewards[MonoService<GameData>.Instance.DailyRewardInfor.CurIndex % _data.Rewards.Count]; }
    }

    private void UpdateDay()
    {
        var infor = MonoService<GameData>.Instance.DailyRewardInfor;
        _txtDay.text = "Day " + (infor.CurIndex + 1);
        _txtReward.text = TodayReward.Type + " x" + TodayReward.Number;
        _btnClaim.gameObject.SetActive(infor.CheckCurDay());
    }

    public void Claim()
    {
        var infor = MonoService<GameData>.Instance.DailyRewardInfor;
        if (!infor.CheckCurDay()) return;
        var reward = TodayReward;
        MonoService<GameData>.Instance.PlayerInfo.GetAllRewardType(reward.Type, reward.ExtendId, reward.Number);
        infor.SetClaimed();
        infor.SaveData();
        PlayerPrefs.Save();
        UpdateDay();
        UIManager.Instance.Announce.StartAnnounce("", "Daily reward", reward.Icon, reward.Number);
    }
}
