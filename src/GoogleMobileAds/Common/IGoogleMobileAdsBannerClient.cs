using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Banner lifecycle: create with unit ID, size and position, then load, show or hide, and
    /// destroy. Hiding keeps the view.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        // Create a banner with the specified ad unit ID.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Load an ad.
        void LoadAd(AdRequest request);

        // Display the BannerView for the application.
        void ShowBannerView();

        // Hide the BannerView for the application without destroying it.
        void HideBannerView();

        // Destroy the banner for the application.
        void DestroyBannerView();
    }
}
