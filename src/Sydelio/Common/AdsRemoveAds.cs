namespace Sydelio.Common
{
    public static partial class Ads
    {
        static partial void CheckRemoveAds(ref bool removed)
        {
            removed = GameData.IsRemoveAds;
        }
    }
}
