/// <summary>
/// Lists the reward categories a new-year gift can contain.
/// </summary>
public enum NewYearGiftType {
    Coin,
    Gem,
    Box,
    Card,
    Candy,
    IngameItem,
    SkipEndless,
}
