/*
 * Keeps a 28-day daily reward track in PlayerPrefs. The claimed flags are stored together as one
 * JSON string, and the current index and last claim date each have their own key. LoadData must
 * run first, because it fills Days and moves the index past a day claimed on an earlier date.
 * SetClaimed writes only the date key, so SaveData must follow it to keep the flag.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class UserDailyRewardInfor
{
    public List<UserDailyRewardDayInfor> Days = new List<UserDailyRewardDayInfor>();

    public string DailyRewardFile = "DailyRewardInfor";

    public int CurIndex
    {
        get { return PlayerPrefs.GetInt("DRCurIndex"); }
        set { PlayerPrefs.SetInt("DRCurIndex", value); }
    }
    public string CurDay
    {
        get { return PlayerPrefs.GetString("DRCurDay"); }
        set { PlayerPrefs.SetString("DRCurDay", value); }
    }

    public void LoadData()
    {
        Days.Clear();
        string saveData = PlayerPrefs.GetString(DailyRewardFile);
        if (saveData != string.Empty)
        {   
            Days = JsonHelper.FromJson<UserDailyRewardDayInfor>(saveData);
        }
        else
        {
            for (int i = 0; i < 28; i++)
            {
                Days.Add(new UserDailyRewardDayInfor());
            }
        }

        // Dates are compared as strings, so any other date, earlier or later, moves the track on.
        // Example: index 27 claimed yesterday goes to 28, wraps to 0, and every flag is cleared
        // and saved.
        if (Days[CurIndex].Claimed == 1 && CurDay != GetDateTimeNow())
        {
            CurIndex++;
            if (CurIndex >= 28)
            {
                CurIndex = 0;
                for (int i = 0; i < Days.Count; i++)
                {
                    Days[i].Claimed = 0;
                }

                SaveData();
            }
        }
    }

    string GetDateTimeNow()
    {
        return DateTime.Now.ToShortDateString();
    }

    public bool CheckCurDay()
    {
        return (CurIndex < Days.Count && Days[CurIndex].Claimed == 0 && CurDay != GetDateTimeNow());
    }

    public void SetClaimed()
    {
        Days[CurIndex].Claimed = 1;
        CurDay = System.DateTime.Now.ToShortDateString();
    }

    public void SaveData()
    {
        PlayerPrefs.SetString(DailyRewardFile, JsonHelper.ToJson<UserDailyRewardDayInfor>(Days));
    }
}

[Serializable]
public class UserDailyRewardDayInfor
{
    public int Claimed;
}
