/*
 * Stores the daily challenge state, one entry per configured challenge, as JSON of the whole
 * object in PlayerPrefs. LoadData restores the saved entries or creates default ones.
 * SetDailyChallenge draws new levels, SetDoneChallenge marks a cleared level and pays its reward,
 * and IsChallenge tests whether a level is a current challenge.
 */
using Sydelio;
using Sydelio.Common;
using System.Collections.Generic;
using UnityEngine;
public class DailyChallengeSaver
{
    const string Key = "DailyChallengeSaver";
    /// <summary>
    /// Holds one entry per challenge in the configured list, in the same order.
    /// </summary>
    public List<DailyChallengeInfor> DailyInfor;
    public DailyChallengeSaver()
    {
    }
    public void SaveData()
    {
        // Serializes the whole object, and its public DailyInfor list is what gets stored.
        PlayerPrefs.SetString(Key, JsonUtility.ToJson(this));
    }
    public void LoadData()
    {
        string json = PlayerPrefs.GetString(Key);

        if (json != string.Empty)
        {
            DailyInfor = JsonUtility.FromJson<DailyChallengeSaver>(json).DailyInfor;
        }

        // A missing or empty save gets one default entry per configured challenge.
        if (DailyInfor == null || DailyInfor.Count == 0)
        {
            //default
            DailyInfor = new List<DailyChallengeInfor>();
            for (int i = 0; i < GameData.Instance.DailyChallengeData.LsChallenge.Count; i++)
            {
                DailyInfor.Add(new DailyChallengeInfor());
            }
        }
    }
    /// <summary>
    /// Draws a fresh level for each slot, clears the done flags and saves.
    /// </summary>
    public void SetDailyChallenge()
    {
        for (int i = 0; i < DailyInfor.Count; i++)
        {
            DailyInfor[i].Lvl = GameData.Instance.DailyChallengeData.RandomLvl(i);
            DailyInfor[i].IsDone = false;
        }
        SaveData();
    }
    public void SetDoneChallenge(int curLvl)
    {
        for (int i = 0; i < DailyInfor.Count; i++)
        {
            // Only the first unfinished entry for that level is completed and rewarded, so
            // clearing the same level again pays nothing more. The data is saved even when nothing
            // matched.
            if (curLvl == DailyInfor[i].Lvl && DailyInfor[i].IsDone == false)
            {
                DailyInfor[i].IsDone = true;
                GameData.Instance.Inventory.AddExTicket(GameData.Instance.DailyChallengeData.LsChallenge[i].Reward);
                break;
            }
        }
        SaveData();
    }
    public bool IsChallenge(int lvl)
    {
        return DailyInfor.Exists(infor => infor.Lvl == lvl);
    }
}
