/*
 * Keeps each black market slot's state as four parallel lists indexed by slot: unlock flag,
 * assigned info id, ads watched and sold flag. The whole object is stored as one JSON string in
 * PlayerPrefs. LoadData must run before the accessors, because it restores the lists, builds them
 * from GameData's slot config when they are missing or empty, and appends entries for config slots
 * added since the last save. Every mutator saves the whole object right away.
 */
using UnityEngine;
using Sydelio.Common;
using System.Collections.Generic;

public class BlackMarketSlotData  {
	const string Key = "CurBlackMarketSlot";

	/// <summary>
	/// Index i in each of the four lists refers to slot i of the config's Slot list, so the lists
	/// must grow and be reset together.
	/// </summary>
	public List<bool> IsUnlockSlot;
	public List<int> SlotInforId;

	public List<int> AdsWatched;
	public List<bool> IsSold;

	public void SaveData()
	{
        // JsonUtility serialises the public list fields, so all four lists are written together
        // under one key.
        PlayerPrefs.SetString(Key, JsonUtility.ToJson(this));
	}

	public  void LoadData()
	{
		string json = PlayerPrefs.GetString(Key);
		// PlayerPrefs.GetString returns an empty string when the key is absent, so a first run
		// skips the restore and falls into the rebuild below.
		if (json != string.Empty)
		{
			var saved = JsonUtility.FromJson<BlackMarketSlotData>(json);
            IsUnlockSlot = saved.IsUnlockSlot;
            SlotInforId = saved.SlotInforId;
            AdsWatched = saved.AdsWatched;
            IsSold = saved.IsSold;
		}

		var marketData = GameData.Instance.BlackMarketData;

		//check null or old data
		if (IsUnlockSlot == null || IsUnlockSlot.Count == 0)
		{
			IsUnlockSlot = new List<bool>();
			SlotInforId = new List<int>();
			AdsWatched = new List<int>();
			IsSold = new List<bool>();
		

			for (int i = 0; i < marketData.Slot.Count; i++)
			{
				// A slot starts unlocked when either unlock count in its config is negative; for
				// example, -1 and 3 gives true, while 0 and 3 gives false.
				IsUnlockSlot.Add(marketData.Slot[i].NoAdsUnlockNum < 0 || marketData.Slot[i].UnlockNum < 0);
				SlotInforId.Add(marketData.Slot[i].GetInforId());
				AdsWatched.Add(0);
				IsSold.Add(false);
			}
			SaveData();
		}

		// The config has more slots than the save, so defaults are appended only for the new
		// indexes and existing progress is kept; for example, 3 saved and 5 configured fills
		// indexes 3 and 4.
		if (marketData.Slot.Count > IsUnlockSlot.Count)
		{
			for (int i = IsUnlockSlot.Count; i < marketData.Slot.Count; i++)
			{
				IsUnlockSlot.Add(marketData.Slot[i].NoAdsUnlockNum < 0 || marketData.Slot[i].UnlockNum < 0);
				SlotInforId.Add(marketData.Slot[i].GetInforId());
				AdsWatched.Add(0);
				IsSold.Add(false);
			}
			SaveData();
		}
	}

	public void ResetMarket()
	{
		var marketData = GameData.Instance.BlackMarketData;
		// The config's slots only: saved entries past them (LoadData keeps them) have no config.
		for (int i = 0; i < marketData.Slot.Count; i++)
		{
			SlotInforId[i] = marketData.Slot[i].GetInforId();
			IsSold[i] = false;
			AdsWatched[i] = 0;
		}
		SaveData();
	}

	/// <summary>
	/// The accessors take a slot index and throw ArgumentOutOfRangeException for an index past the
	/// list length.
	/// </summary>
	public int GetSlotInforId(int id)
	{
		return SlotInforId[id];
	}

	public bool CheckUnlock(int id)
	{
		return IsUnlockSlot[id];
	}

	public int GetAdsWatched(int id)
	{
		return AdsWatched[id];
	}

	public void UnlockSlot(int id)
	{
		IsUnlockSlot[id] = true;
		SaveData();
	}

	public void WatchAds(int id)
	{
		AdsWatched[id]++;
		SaveData();
	}

	public void Sold(int id)
	{
		IsSold[id] = true;
		SaveData();
	}

	public bool GetSold(int id)
	{
		return IsSold[id];
	}
}
