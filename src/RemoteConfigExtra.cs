/// <summary>
/// Remote settings of the shop and the gift code. There is no remote config service here, so
/// they keep their in-app defaults.
/// </summary>
public static class RemoteConfigExtra
{
    /// <summary>
    /// The PackTitle of the running sale; negative when no sale runs.
    /// </summary>
    public static int SaleTitle = 0;

    /// <summary>
    /// Added to the pack's IAP key for the sale price of the Champion and Runner packs.
    /// </summary>
    public static string SaleChampionRunner = "";

    /// <summary>
    /// Added to the pack's IAP key for the sale price of the Dark and Justice packs.
    /// </summary>
    public static string SaleDarkJustice = "";

    public static string Code = "SPACEGIFT";

    /// <summary>
    /// Space-separated lists read by the same index: reward type names, numbers and extend ids.
    /// </summary>
    public static string GiftType = "Gem Coin";
    public static string Number = "20 500";
    public static string GiftExtendId = "0 0";
}
