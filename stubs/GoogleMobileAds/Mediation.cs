// Stand-in for the rest of the Google Mobile Ads plug-in (GoogleMobileAds.Api.Mediation): the adapter
// state that src/GoogleMobileAds/Api/AdapterStatus.cs names. No ad network here.
namespace GoogleMobileAds.Api.Mediation
{
    public enum AdapterState
    {
        NotReady = 0,
        Ready = 1
    }
}
