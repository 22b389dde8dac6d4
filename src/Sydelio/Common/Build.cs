namespace Sydelio.Common
{
    /// <summary>
    /// What this build offers: in-app purchases and ads.
    /// </summary>
    public static class Build
    {
        public static bool IsIapEnable = true;
        public static bool IsAdsEnable = true;
    }
}
