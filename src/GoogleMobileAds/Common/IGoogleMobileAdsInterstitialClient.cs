using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Defines the interface for the IGoogleMobileAdsInterstitialClient.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        /// <summary>
        /// Creates an interstitial ad.
        /// </summary>
        /// <param name="adUnitId">The ad unit ID to be used with the interstitial ad request.</param>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// Asynchronously loads an ad into an existing IInterstitialAd object.
        /// </summary>
        /// <param name="request">The ad request to be made.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Checks to see if an interstitial is loaded.
        /// </summary>
        /// <returns><c>true</c>, if loaded was ised, <c>false</c> otherwise.</returns>
        bool IsLoaded();

        /// <summary>
        /// Shows the interstitial.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Destroys the interstitial.
        /// </summary>
        void DestroyInterstitial();
    }
}
