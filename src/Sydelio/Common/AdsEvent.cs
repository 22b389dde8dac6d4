namespace Sydelio.Common
{
    /// <summary>
    /// Events that Ads sends through EventDispatcher.
    /// </summary>
    public static class AdsEvent
    {
        public class OnRewardVideoChanged
        {
            public bool available;

            public OnRewardVideoChanged(bool available)
            {
                this.available = available;
            }
        }
    }
}
