// The enums and small types that GameData's members take.
public enum CurrencyType { Coin, Gem }

/// <summary>
/// Where a currency change comes from: the rank's perks and the currency log go by it.
/// </summary>
public enum ChangeCurrencyArea { None, Ads, IAP, Quest, Ingame }

/// <summary>
/// The first four values line up with AllRewardType, the currency flow casts one to the other.
/// </summary>
public enum TypeReward { Gold, Gem, Fuel, Coin }

/// <summary>
/// Currencies first (cast to TypeReward by value), then Bullet and the item rewards above it.
/// </summary>
public enum AllRewardType { Gold, Gem, Fuel, Coin, Bullet, IngameItem, SkipEndless, Card, Ship, Drone, ShipPart, DronePart }

public enum TreasureType { Bad, Normal, Good }

/// <summary>
/// In the order of the equipment page's tabs: its listeners pass 0, 1 and 2 for drone, ship and card.
/// </summary>
public enum EquipmentType { Drone, Ship, Card }

/// <summary>
/// The boost items, by their index in PlayerInfo.NumberItem and StartItemData.Items; the bomb is
/// the fourth (the buy popup's bomb slot is index 3).
/// </summary>
public enum ItemType { DoubleBullet, TripleBullet, QuadBullet, Bomb }

public enum CardType { Shield, Missiles, POW, Life, CooldownBomb, CoinBonus }

public enum StarType { Common = 1, Rare, Epic, Legend }

public enum HalloweenItemType { SmallPumpkin, BigPumpkin }

/// <summary>
/// Indexes into PlayerInfo.NumberItem.
/// </summary>
public static class PlayerItemIndex
{
    public const int BOMB = (int)ItemType.Bomb;
}

/// <summary>
/// Ship sale packs, in the order of PackData.ShipSalePacks.
/// </summary>
public enum PackType { DarkPack, JusticePack, ChampionPack, Runner }

public enum PackBonusType { Gold, Gem, Treasure }

[System.Serializable]
public class ItemGetIap
{
    public AllRewardType TypeReward;
    public int Number;
    public UnityEngine.Sprite ItemIcon;
}
