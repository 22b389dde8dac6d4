using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerTreasure
{
    public TreasureType type;
    public int num;
    // Openings since the chest last gave its target card.
    public int time;
}

/// <summary>
/// What the player holds beside currencies: cards, treasure chests, candies, Halloween items and
/// daily challenge tickets, kept as JSON under Key.
/// </summary>
[Serializable]
public class Inventory
{
    const string Key = "Inventory";

    public List<PlayerCard> Cards = new List<PlayerCard>();
    public List<PlayerTreasure> Treasures = new List<PlayerTreasure>();
    public int Candies;
    public List<int> HalloweenItems = new List<int>();
    public int DailyChallengeExTicket;
    public int firstTimeOpenBox;

    public void SaveData()
    {
        PlayerPrefs.SetString(Key, JsonUtility.ToJson(this));
        PlayerPrefs.Save();
    }

    public static Inventory LoadData()
    {
        string json = PlayerPrefs.GetString(Key);
        Inventory inventory = json != string.Empty ? JsonUtility.FromJson<Inventory>(json) : new Inventory();
        int treasureKinds = Enum.GetValues(typeof(TreasureType)).Length;
        while (inventory.Treasures.Count < treasureKinds)
        {
            inventory.Treasures.Add(new PlayerTreasure() { type = (TreasureType)inventory.Treasures.Count });
        }
        // A new player holds the free chest that the first cell shows; opening it starts the
        // free-chest countdown.
        if (json == string.Empty)
        {
            inventory.Treasures[0].num = 1;
        }
        while (inventory.HalloweenItems.Count < Enum.GetValues(typeof(HalloweenItemType)).Length)
        {
            inventory.HalloweenItems.Add(0);
        }
        return inventory;
    }

    public void AddCard(PlayerCard card)
    {
        Cards.Add(card);
        SaveData();
    }

    public void RemoveCard(int order)
    {
        if (order < 0 || order >= Cards.Count) return;
        Cards.RemoveAt(order);
        SaveData();
    }

    /// <summary>
    /// Removes the cards at these orders, highest first so the others keep their place.
    /// </summary>
    public void RemoveCard(List<int> orders)
    {
        orders.Sort();
        for (int i = orders.Count - 1; i >= 0; i--)
        {
            if (orders[i] >= 0 && orders[i] < Cards.Count)
                Cards.RemoveAt(orders[i]);
        }
        SaveData();
    }

    /// <summary>
    /// The cards as their shown infos, Order set to their place in Cards; the card being upgraded
    /// (orderMainItem) is not among its own ingredients.
    /// </summary>
    public List<IItemShowable> GetAllCard(int orderMainItem = -1, int orderSubItem = -1)
    {
        List<IItemShowable> cards = new List<IItemShowable>();
        for (int i = 0; i < Cards.Count; i++)
        {
            if (i == orderMainItem) continue;
            CardInfo info = GameData.Instance.CardData.GetInfo(Cards[i].Index, Cards[i].Level, true);
            info.Order = i;
            info.CurrentExp = Cards[i].CurrentExp;
            info.Numeral = Cards[i].Numeral;
            cards.Add(info);
        }
        return cards;
    }

    public void AddTreasure(TreasureType type, int number)
    {
        Treasures[(int)type].num += number;
        SaveData();
    }

    public void FirstTimeOpenBox()
    {
        firstTimeOpenBox = 1;
        SaveData();
    }

    public void AddCandy(int number)
    {
        Candies += number;
        SaveData();
    }

    public bool UseCandy(int number)
    {
        if (Candies < number) return false;
        Candies -= number;
        SaveData();
        return true;
    }

    public void AddHalloweenItem(HalloweenItemType type, int number)
    {
        HalloweenItems[(int)type] += number;
        SaveData();
    }

    public void AddExTicket(int number)
    {
        DailyChallengeExTicket += number;
        SaveData();
    }

    public bool UseExTicket(int number)
    {
        if (DailyChallengeExTicket < number) return false;
        DailyChallengeExTicket -= number;
        SaveData();
        return true;
    }
}
