/*
 * Adapts the AppLovin SDK to the mediator's interstitial and rewarded-video provider interfaces.
 * The constructor sets the SDK key, starts the SDK and creates a listener GameObject whose events
 * drive every handler below. An interstitial result is reported through the callback stored by
 * ShowInterstitial. Whichever of click, hide or load failure comes first invokes it once and
 * clears it, and a displayed interstitial pauses game time until then. Video began, stopped and
 * reward-approved events are passed on as this provider's VideoStarted, VideoFinished and
 * VideoResult events.
 */
using System;
using UnityEngine;

namespace peldador.AppLovin
{
    public class AppLovinProvider : Ads.IAdProvider, Ads.IInterstitialProvider, Ads.IVideoProvider
    {
        #region Events
        public event EventHandler<EventArgs> VideoStarted;
        public event EventHandler<EventArgs> VideoFinished;
        public event EventHandler<EventArgs> VideoResult;
        #endregion

        private enum AdType { Interstitial, RewardedVideo }

        /// <summary>
        /// The same name is used for the listener GameObject and handed to SetUnityAdListener, so
        /// the two must match for SDK messages to reach the listener.
        /// </summary>
        private const string EVENT_LISTENER_OBJ_NAME = "AppLovinEventListener";

        /// <summary>
        /// This is non-null only between showing a cached interstitial and its first result event.
        /// Every handler sets it back to null after calling it, so the caller gets at most one
        /// result per show.
        /// </summary>
        private Ads.ProviderResultHandler mShowInterstitialCallback;
        /// <summary>
        /// HandleClicked checks this so that a click during a rewarded video does not complete a
        /// pending interstitial.
        /// </summary>
        private AdType mCurrentAdType;

        public AppLovinProvider(string sdkKey)
        {
            global::AppLovin.SetSdkKey(sdkKey);
            global::AppLovin.InitializeSdk();

            // Add listeners now
            var eventListener = new GameObject(EVENT_LISTENER_OBJ_NAME).AddComponent<AppLovinEventListener>();
            eventListener.InterstitialDisplayed += HandleInterstitialDisplayed;
            eventListener.InterstitialHidden += HandleInterstitialHidden;
            eventListener.InterstitialFailedToLoad += HandleInterstitialFailedToLoad;

            eventListener.VideoBegan += HandleVideoBegan;
            eventListener.VideoStopped += HandleVideoStopped;
            eventListener.RewardApproved += HandleRewardApproved;

            eventListener.Clicked += HandleClicked;

            // Set android event name
            global::AppLovin.SetUnityAdListener(EVENT_LISTENER_OBJ_NAME);
        }

        #region Events

        private void HandleClicked(object sender, EventArgs e)
        {
            // A click counts as success with true. When the hidden event comes later, it finds the
            // callback already cleared and does nothing.
            if (mCurrentAdType == AdType.Interstitial && mShowInterstitialCallback != null)
            {
                mShowInterstitialCallback(Ads.InterstitialResult.CreateFromSuccess(true));
                mShowInterstitialCallback = null;
                Time.timeScale = 1f;
            }
        }

        private void HandleInterstitialHidden(object sender, EventArgs e)
        {
            if (mShowInterstitialCallback != null)
            {
                // Closing the ad without a click is reported as success with false.
                mShowInterstitialCallback(Ads.InterstitialResult.CreateFromSuccess(false));
                mShowInterstitialCallback = null;
                Time.timeScale = 1f;
            }
        }

        private void HandleInterstitialFailedToLoad(object sender, EventArgs e)
        {
            if (mShowInterstitialCallback != null)
            {
                mShowInterstitialCallback(Ads.InterstitialResult.CreateFromFailure());
                mShowInterstitialCallback = null;
                Time.timeScale = 1f;
            }
        }

        private void HandleInterstitialDisplayed(object sender, EventArgs e)
        {
            if (mShowInterstitialCallback != null)
            {
                // The game is frozen while the interstitial is on screen. The click, hidden and
                // load-failure handlers each set the time scale back to 1.
                Time.timeScale = 0f;
            }
        }
        #endregion

        #region Interstitial
        public bool IsInterstitialCached()
        {
            Debug.Log("AppLovin Interstitial Cache State: " + global::AppLovin.HasPreloadedInterstitial());
            return global::AppLovin.HasPreloadedInterstitial();
        }

        public void CacheInterstitial()
        {
            if (!IsInterstitialCached())
            {
                global::AppLovin.PreloadInterstitial();
            }
        }

        public void ShowInterstitial(Ads.ProviderResultHandler callback)
        {
            if (IsInterstitialCached())
            {
                mCurrentAdType = AdType.Interstitial;
                mShowInterstitialCallback = callback;
                global::AppLovin.ShowInterstitial();
            }
            else
            {
                // With nothing preloaded, failure is reported at once and no callback is stored,
                // so later SDK events change nothing.
                callback(Ads.InterstitialResult.CreateFromFailure());
            }
        }
        #endregion

        #region Video
        public bool IsVideoCached()
        {
            return global::AppLovin.IsIncentInterstitialReady();
        }

        public void CacheVideo()
        {
            if (!IsVideoCached())
            {
                global::AppLovin.LoadRewardedInterstitial();
            }
        }

        public void ShowVideo()
        {
            // If no rewarded ad is ready, nothing is shown and no video events follow.
            if (IsVideoCached())
            {
                mCurrentAdType = AdType.RewardedVideo;
                global::AppLovin.ShowRewardedInterstitial();
            }
        }

        private void HandleVideoBegan(object sender, EventArgs e)
        {
            if(VideoStarted != null)
                VideoStarted(this, EventArgs.Empty);
        }

        private void HandleVideoStopped(object sender, EventArgs e)
        {
            if (VideoFinished != null)
                VideoFinished(this, EventArgs.Empty);
        }


        private void HandleRewardApproved(object sender, EventArgs e)
        {
            // Only an approved reward raises VideoResult, and its Success is always true. No path
            // in this class reports false.
            if (VideoResult != null)
                VideoResult(this, new Ads.AdsMediator.VideoResultEventArgs(true));
        }
        #endregion
    }
}
