/*
 * Interstitial provider contract: check the cache, cache an ad, then show it with a result
 * callback.
 */
namespace peldador.Ads {
    public interface IInterstitialProvider : IAdProvider {
        bool IsInterstitialCached ();
        void CacheInterstitial ();
        void ShowInterstitial (ProviderResultHandler callback);
    }
}
