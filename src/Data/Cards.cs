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
    public float Numeral;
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
        Numeral = card.Numeral;
        IsFavorite = new List<bool>(card.IsFavorite);
    }

    public void SetData(int currentExp, int level, float numeral)
    {
        CurrentExp = currentExp;
        Level = level;
        Numeral = numeral;
    }

    /// <summary>
    /// Puts this card in favourite slot id, taking it from whichever card held it.
    /// </summary>
    public void ChangeFavoriteCard(List<PlayerCard> cards, int oldCard, int id)
    {
        if (oldCard >= 0 && oldCard < cards.Count) cards[oldCard].IsFavorite[id] = false;
        IsFavorite[id] = true;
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
    /// <summary>
    /// The skill button's icon in a level (and the start page's bomb slot for a Missiles card).
    /// </summary>
    public Sprite IconInGame;
    public List<float> Effects = new List<float>();
    public int CardUpgradeId;

    public float GetEffect(int level, bool isPercent)
    {
        if (Effects.Count == 0) return 0;
        return Effects[Mathf.Clamp(level, 0, Effects.Count - 1)];
    }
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
    public int Exp;
    public int Gold;
}

/// <summary>
/// A card as the hangar shows it. Order is its place in Inventory.Cards, -1 for the equipped one.
/// </summary>
public class CardInfo
{
    public int Index;
    public int Order = -1;
    public CardType Name;
    public StarType Star;
    public Sprite Icon;
    public int Level;
    public int CurrentExp;
    public float Numeral;
    public string Info;

    public string NameShow
    {
        get { return Name.ToString(); }
    }

    public string GetShortInfo
    {
        get { return string.Format(Info, Numeral); }
    }

    public int GetBonusLevel()
    {
        return Level;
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
        info.Info = card.Description;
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
        return Ingredients[Mathf.Clamp((int)Cards[index].Star, 0, Ingredients.Count - 1)];
    }
}
