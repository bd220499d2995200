/*
 * Callback receiving only an interstitial result, with no provider type.
 */
namespace peldador.Ads {
    public delegate void ProviderResultHandler (InterstitialResult result);
}
