using System;
using System.Collections.Generic;
using UnityEngine;

public enum GiveAwayEvent { BoxingDay, NewYear }

/// <summary>
/// The give-away events the player has taken part in: the New Year pigs (which gift each smashed
/// pig gave, the day of the last smash), the earned events and the last gift code.
/// </summary>
[Serializable]
public class GiveAwaySaver
{
    const string Key = "GiveAwaySaver";

    public string NewYearCurDay = string.Empty;
    public List<int> NewYearGiftPosId = new List<int>();
    public List<bool> NewYearGiftClaim = new List<bool>();
    public PlayerCard NewYearCard = new PlayerCard();
    public List<GiveAwayEvent> EarnedEvents = new List<GiveAwayEvent>();
    public string CurGiftCode = string.Empty;

    public void SaveData()
    {
        PlayerPrefs.SetString(Key, JsonUtility.ToJson(this));
        PlayerPrefs.Save();
    }

    public static GiveAwaySaver LoadData(int pigCount)
    {
        string json = PlayerPrefs.GetString(Key);
        GiveAwaySaver saver = json != string.Empty ? JsonUtility.FromJson<GiveAwaySaver>(json) : new GiveAwaySaver();
        while (saver.NewYearGiftPosId.Count < pigCount)
        {
            saver.NewYearGiftPosId.Add(-1);
            saver.NewYearGiftClaim.Add(false);
        }
        return saver;
    }

    public bool IsEarnedGiveAway(GiveAwayEvent giveAway)
    {
        return EarnedEvents.Contains(giveAway);
    }

    public void SetEarnedGiveAway(GiveAwayEvent giveAway)
    {
        if (!EarnedEvents.Contains(giveAway)) EarnedEvents.Add(giveAway);
        SaveData();
    }

    public void SetNewYearCard(PlayerCard card)
    {
        NewYearCard = card;
        SaveData();
    }

    /// <summary>
    /// Smashes pig pigId: it gets a random gift not given yet, on the daily reward's day.
    /// </summary>
    public NewYearGift GetNewYearGift(int pigId)
    {
        List<NewYearGift> gifts = GameData.Instance.NewYearData.Gifts;
        List<int> free = new List<int>();
        for (int i = 0; i < gifts.Count; i++)
        {
            if (!NewYearGiftPosId.Contains(i)) free.Add(i);
        }
        int pos = free.Count > 0 ? free[UnityEngine.Random.Range(0, free.Count)] : 0;
        NewYearGiftPosId[pigId] = pos;
        NewYearGiftClaim[pigId] = true;
        NewYearCurDay = GameData.Instance.DailyRewardInfor.CurDay;
        SaveData();
        // Currencies wait in the backup until the claim (GiveAwayNYPopup.EarnReward); a card is
        // added by the reward panel; the rest goes to the player at once.
        NewYearGift gift = gifts[pos];
        if (gift.Type <= AllRewardType.Coin)
        {
            GameData.Instance.BackupData.GetCurrency(gift.Type == AllRewardType.Coin ? 0 : (int)gift.Type, gift.Number);
        }
        else if (gift.Type != AllRewardType.Card)
        {
            GameData.Instance.PlayerInfo.GetAllRewardType(gift.Type, gift.ExtendId, gift.Number);
        }
        return gift;
    }

    public void SetCurGiftCode(string code)
    {
        CurGiftCode = code;
        SaveData();
    }
}

/// <summary>
/// Remove-ads and VIP purchases.
/// </summary>
public class VipController
{
    const string Key = "RemoveAds";

    public bool IsRemoveAds
    {
        get { return PlayerPrefs.GetInt(Key) == 1; }
    }

    public void BoughtRemoveAds()
    {
        PlayerPrefs.SetInt(Key, 1);
        PlayerPrefs.Save();
    }
}
