using System.Globalization;

public static class PriceShower
{
    /// <summary>
    /// A price as the buttons show it: 12,500; short, 12.5K or 2M.
    /// </summary>
    public static string ShowPrice(int price, bool isShort = false)
    {
        if (isShort && price >= 1000000)
        {
            return (price / 1000000f).ToString("0.#", CultureInfo.InvariantCulture) + "M";
        }
        if (isShort && price >= 10000)
        {
            return (price / 1000f).ToString("0.#", CultureInfo.InvariantCulture) + "K";
        }
        return price.ToString("#,0", CultureInfo.InvariantCulture);
    }
}
