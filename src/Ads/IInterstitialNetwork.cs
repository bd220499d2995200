/*
 * Contract for an ad network that caches and shows interstitials, taking an information string and
 * a testing flag, and reporting closes and load failures through parameterless events.
 */
using System;
namespace peldador.Ads {
    public interface IInterstitialNetwork : INetwork {
        event Action OnCloseInterstitial;
        event Action OnFailToGetInterstitialAd;
        void CacheInterstitial (string information, bool isTesting);
        void ShowInterstitial (string information, bool isTesting);
    }
}
