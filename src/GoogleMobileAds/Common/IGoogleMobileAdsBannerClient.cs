using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Defines the interface for the IGoogleMobileAdsBanner client.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        /// <summary>
        /// Asynchronously creates a banner view.
        /// </summary>
        /// <param name="adUnitId">The ad unit ID to be used with the banner ad request.</param>
        /// <param name="adSize">Size of the ad.</param>
        /// <param name="position">The ad position on screen.</param>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Asynchronously loads an ad onto an existing banner view.
        /// </summary>
        /// <param name="request">The IGoogleMobileAdsRequest to be loaded into the banner
        /// view.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Displays the ad
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides the banner view from the screen.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Releases all unmanaged resources associated with the banner view.
        /// </summary>
        void DestroyBannerView();
    }
}
