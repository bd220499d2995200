/*
 * Callback receiving an interstitial result paired with a provider Type.
 */
using System;
namespace peldador.Ads {
    public delegate void InterstitialResultHandler (InterstitialResult result, Type provider);
}
