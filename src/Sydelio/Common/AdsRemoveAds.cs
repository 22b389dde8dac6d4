namespace Sydelio.Common
{
    public static partial class Ads
    {
        static partial void CheckRemoveAds(ref bool removed)
        {
            removed = GameData.IsRemoveAds;
            var gameData = GameData.Instance;
            if (gameData != null && gameData.SkipNextInterstitial)
            {
                gameData.SkipNextInterstitial = false;
                removed = true;
            }
        }
    }
}
