/// <summary>
/// The currencies a chest slot can give beside cards (rolls 5, 6 and 7).
/// </summary>
public enum TreasureReward
{
    Coin,
    Gem,
    Fuel,
}
