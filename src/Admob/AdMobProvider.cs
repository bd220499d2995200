/*
 * Wraps a single AdMob interstitial. CacheInterstitial loads it, and ShowInterstitial stores the
 * caller's callback and shows the ad. The ad's events then deliver one result through that
 * callback and clear it. While a requested ad is open, Unity time is frozen with Time.timeScale =
 * 0, and each result handler sets it back to 1.
 */
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine;
using peldador.Ads;

namespace peldador.Admob
{
    public class AdMobProvider : IAdProvider, IInterstitialProvider
    {
        private InterstitialAd mInterstitial;

        /// <summary>
        /// Holds the callback only between a successful Show and the first close, leave or
        /// load-failure event; events that arrive while it is null are ignored.
        /// </summary>
        private ProviderResultHandler mShowCallback;

        public AdMobProvider(string adUnitId) 
        {
            mInterstitial = new InterstitialAd(adUnitId);

            mInterstitial.AdClosed += HandleInterstitialClosed;
            mInterstitial.AdOpened += HandleInterstitialOpened;
            mInterstitial.AdFailedToLoad += HandleAdFailedToLoad;
            mInterstitial.AdLeftApplication += HandleAdLeftApplication;
        }

        private void HandleAdLeftApplication(object sender, EventArgs e) 
        {
            if (mShowCallback != null) 
            {
                // Leaving the application passes true, whereas an ordinary close passes false.
                mShowCallback(InterstitialResult.CreateFromSuccess(true));
                mShowCallback = null;
                Time.timeScale = 1;
            }
        }

        private void HandleInterstitialClosed(object sender, EventArgs e) 
        {
            if (mShowCallback != null) 
            {
                mShowCallback(InterstitialResult.CreateFromSuccess(false));
                // Cleared so a later event from the same show cannot invoke the callback a second
                // time.
                mShowCallback = null;
                Time.timeScale = 1;
            }
        }

        private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs e) 
        {
            if (mShowCallback != null) 
            {
                mShowCallback(InterstitialResult.CreateFromFailure());
                mShowCallback = null;
                Time.timeScale = 1;
            }
        }

        private void HandleInterstitialOpened(object sender, EventArgs e) 
        {
            if (mShowCallback != null) 
            {
                // Pauses only for shows started through ShowInterstitial.
                Time.timeScale = 0;
            }
        }

        public bool IsInterstitialCached() 
        {
            return mInterstitial.IsLoaded();
        }

        public void CacheInterstitial() 
        {
            // An ad that is already loaded is not requested again.
            if (!mInterstitial.IsLoaded()) 
            {
                AdRequest request = new AdRequest.Builder().Build();
                mInterstitial.LoadAd(request);
            }
        }

        public void ShowInterstitial(ProviderResultHandler callback) 
        {
            if (IsInterstitialCached()) 
            {
                mShowCallback = callback;
                mInterstitial.Show();
            } 
            else 
            {
                // When the ad is not loaded, failure is reported at once and no load is started.
                callback (InterstitialResult.CreateFromFailure ());
            }
        }
    }
}
