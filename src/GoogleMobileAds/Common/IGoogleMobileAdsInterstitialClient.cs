using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Create with the unit ID, load a request, then check IsLoaded before showing.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        // Initialize the interstitial.
        void CreateInterstitialAd(string adUnitId);

        // Load an ad.
        void LoadAd(AdRequest request);

        // Called to determine whether the Interstitial is ready to show an ad.
        bool IsLoaded();

        // Show the interstitial.
        void ShowInterstitial();

        // Release all resources used by the interstitial.
        void DestroyInterstitial();
    }
}
