using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A card the player holds: which card (Index into CardData.Cards), its level, experience, effect
/// value, and the favourite slots of the profile it fills.
/// </summary>
[Serializable]
public class PlayerCard
{
    public int Index = -1;
    public int Level;
    public int CurrentExp;
    public List<float> Numeral = new List<float>();
    public List<bool> IsFavorite = new List<bool>() { false, false, false };

    public PlayerCard() { }

    public PlayerCard(int index)
    {
        Index = index;
        if (index >= 0) Numeral = GameData.Instance.CardData.Cards[index].GetEffect(0, true);
    }

    public PlayerCard(PlayerCard card)
    {
        Index = card.Index;
        Level = card.Level;
        CurrentExp = card.CurrentExp;
        Numeral = new List<float>(card.Numeral);
        IsFavorite = new List<bool>(card.IsFavorite);
    }

    public void SetData(int currentExp, int level, List<float> numeral)
    {
        CurrentExp = currentExp;
        Level = level;
        Numeral = numeral;
    }

    /// <summary>
    /// Puts this card (cards[id]) in favourite slot slot, taking the slot from whichever card held
    /// it (as the profile's chooser calls it: the list, the slot, the picked card's index).
    /// </summary>
    public void ChangeFavoriteCard(List<PlayerCard> cards, int slot, int id)
    {
        foreach (var card in cards) card.IsFavorite[slot] = false;
        IsFavorite[slot] = true;
        GameData.Instance.SaveInventory();
    }
}

/// <summary>
/// One card of the table: its kind, rarity, icon and the effect at each level.
/// </summary>
[Serializable]
public class Card
{
    public CardType Name;
    public StarType Star;
    public string Description;
    public Sprite Icon;
    public Sprite IconInGame;
    public List<CardEffect> Effects = new List<CardEffect>();
    public int CardUpgradeId;

    /// <summary>
    /// The card's values at this level (the first is the one its description shows).
    /// </summary>
    public List<float> GetEffect(int level, bool isPercent)
    {
        if (Effects.Count == 0) return new List<float>();
        return new List<float>(Effects[Mathf.Clamp(level, 0, Effects.Count - 1)].Values);
    }
}

[Serializable]
public class CardEffect
{
    public List<float> Values = new List<float>();
}

[Serializable]
public class CardUpgrade
{
    public List<int> Levels = new List<int>();

    public int GetExpNeeded(int level)
    {
        return Levels[Mathf.Clamp(level, 0, Levels.Count - 1)];
    }
}

[Serializable]
public class CardUpgradeNeeded
{
    public int ExpGet;
    public int GoldCost;
}

/// <summary>
/// A card as the hangar shows it. Order is its place in Inventory.Cards, -1 for the equipped one.
/// </summary>
public class CardInfo : IItemShowable
{
    public int Index;
    public int Order = -1;
    public CardType Name;
    public StarType Star;
    public Sprite Icon;
    public int Level;
    public int CurrentExp;
    public List<float> Numeral = new List<float>();
    /// <summary>
    /// The effect's template ({0}: the first value).
    /// </summary>
    public string Description;
    /// <summary>
    /// The effect at the card's level.
    /// </summary>
    public string Info { get; set; }

    public string NameShow
    {
        get { return Name.ToString(); }
    }

    public string GetShortInfo
    {
        get { return string.Format(Description, Numeral.Count > 0 ? Numeral[0] : 0); }
    }

    /// <summary>
    /// The effect at this card's level, as the upgrade panel shows the next level.
    /// </summary>
    public string GetBonusLevel
    {
        get { return GetShortInfo; }
    }

    public bool IsSelected { get; set; }

    public CardType CardType
    {
        get { return Name; }
    }

    /// <summary>
    /// Levels are stored from 0 and shown from 1.
    /// </summary>
    public string LevelShow
    {
        get { return (Level + 1).ToString(); }
    }

    public int NumberStarShow
    {
        get { return (int)Star; }
    }

    public int BorderShow
    {
        get { return NumberStarShow; }
    }

    public bool IsEquip
    {
        get { return Order == -1; }
    }

    public int OrderInList
    {
        get { return Order; }
    }

    public Sprite IconShow
    {
        get { return Icon; }
    }

    public string DescriptionShow
    {
        get { return GetShortInfo; }
    }
}

[CreateAssetMenu(fileName = "CardData", menuName = "Datas/CardData")]
public class CardData : ScriptableObject
{
    public List<Card> Cards = new List<Card>();
    public List<CardUpgrade> Upgrades = new List<CardUpgrade>();
    public List<CardUpgradeNeeded> Ingredients = new List<CardUpgradeNeeded>();

    public CardInfo GetInfo(int index, int level = 0, bool isPercent = true)
    {
        Card card = Cards[index];
        CardInfo info = new CardInfo();
        info.Index = index;
        info.Name = card.Name;
        info.Star = card.Star;
        info.Icon = card.Icon;
        info.Level = level;
        info.Numeral = card.GetEffect(level, isPercent);
        info.Description = card.Description;
        info.Info = info.GetShortInfo;
        return info;
    }

    /// <summary>
    /// The index of the card of this kind and rarity, or -1.
    /// </summary>
    public int CardIndex(CardType type, StarType star)
    {
        for (int i = 0; i < Cards.Count; i++)
        {
            if (Cards[i].Name == type && Cards[i].Star == star) return i;
        }
        return -1;
    }

    public PlayerCard NewPlayerCard(CardType type, StarType star)
    {
        return new PlayerCard(CardIndex(type, star));
    }

    public CardUpgrade GetDataCardUpgrade(int index)
    {
        return Upgrades[Cards[index].CardUpgradeId];
    }

    /// <summary>
    /// What feeding this card gives the card it upgrades.
    /// </summary>
    public CardUpgradeNeeded GetIngredient(int index, int level)
    {
        return Ingredients[Mathf.Clamp((int)Cards[index].Star - 1, 0, Ingredients.Count - 1)];
    }
}
