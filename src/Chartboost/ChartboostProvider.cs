/*
 * Adapts the Chartboost SDK to the app's ad provider interfaces, for interstitials and rewarded
 * video at the default location. The constructor puts a Chartboost component on a new GameObject
 * and subscribes handlers to the SDK's static events. ShowInterstitial stores the caller's
 * callback. The first click, dismiss or load-failure event then delivers a result, clears the
 * callback and restores the time scale, so later events from the same show are ignored. While that
 * callback is pending, a displayed interstitial pauses game time. Rewarded video events are passed
 * on as the provider's own events.
 */
namespace peldador.Chartboost
{
    using System;
    using ChartboostSDK;
    using peldador.Ads;
    using UnityEngine;

    public class ChartboostProvider : IAdProvider, IInterstitialProvider, IVideoProvider
    { 
        private static readonly CBLocation DEFAULT_LOCATION = CBLocation.Default;
        /// <summary>
        /// Pending interstitial callback. It is set only when ShowInterstitial finds a cached ad
        /// and is cleared by the first click, dismiss or failure event, so each show gets at most
        /// one result.
        /// </summary>
        private ProviderResultHandler mShowCallback;

        public ChartboostProvider()
        {
            var chartboostGameObject = new GameObject("ChartboostGameobject");
            chartboostGameObject.AddComponent<Chartboost>();
            // These are static SDK events, so each provider instance that is constructed adds its
            // own set of handlers.
            Chartboost.didFailToLoadInterstitial += HandleDidFailToLoadInterstitialEvent;
            Chartboost.didDismissInterstitial += HandleDidDismissnterstitialEvent;
            Chartboost.didDisplayInterstitial += HandleDidDisplayInterstitial;
            Chartboost.didClickInterstitial += HandleDidClickInterstitial;

            Chartboost.didDisplayRewardedVideo += this.HandleDidDisplayRewardedVideo;
            Chartboost.didCloseRewardedVideo += this.HandleDidCloseRewardedVideo;
            Chartboost.didCompleteRewardedVideo += this.HandleDidCompleteRewardedVideo;
        }

        public event EventHandler<EventArgs> VideoStarted;
        public event EventHandler<EventArgs> VideoFinished;
        public event EventHandler<EventArgs> VideoResult;
        
        void HandleDidClickInterstitial(CBLocation obj)
        {
            if (mShowCallback != null)
            {
                mShowCallback.Invoke(InterstitialResult.CreateFromSuccess(true));
                // Clearing the callback here means a dismiss that follows a click does not invoke
                // it a second time.
                mShowCallback = null;

                Debug.Log("HandleDidClickInterstitial");
                RestoreTimeScale();
            }
        }
        
        void HandleDidDismissnterstitialEvent(CBLocation location)
        {
            if (mShowCallback != null)
            {
                // A dismiss without an earlier click reports false, where a click reports true.
                mShowCallback.Invoke(InterstitialResult.CreateFromSuccess(false));
                mShowCallback = null;
                
                Debug.Log("HandleDidDismissnterstitialEvent");
                RestoreTimeScale();
            }
        }

        void HandleDidDisplayInterstitial(CBLocation obj)
        {
            if (mShowCallback != null)
            {
                // Time is paused only when this provider started the show. RestoreTimeScale undoes
                // it when a result is delivered.
                Time.timeScale = 0;
            }
        }
        
        void HandleDidFailToLoadInterstitialEvent(CBLocation location, CBImpressionError error)
        {
            if (mShowCallback != null)
            {
                mShowCallback.Invoke(InterstitialResult.CreateFromFailure());
                mShowCallback = null;

                Debug.Log("HandleDidFailToLoadInterstitialEvent");
                RestoreTimeScale();
            }
        }

        void RestoreTimeScale()
        {
            Time.timeScale = 1;
        }

        public bool IsInterstitialCached()
        {
            return Chartboost.hasInterstitial(DEFAULT_LOCATION);
        }

        public void CacheInterstitial()
        {
            //don't send too many requests to cache
            if (IsInterstitialCached() == false)
            {
                Chartboost.cacheInterstitial(DEFAULT_LOCATION);
            }
        }


        public void ShowInterstitial(ProviderResultHandler callback)
        {
            // An uncached interstitial fails at once without storing the callback, so no pause or
            // later result follows.
            if (IsInterstitialCached())
            {
                mShowCallback = callback;
                Chartboost.showInterstitial(DEFAULT_LOCATION);
            }
            else
            {
                callback.Invoke(InterstitialResult.CreateFromFailure());
            }
        }

        public bool IsVideoCached()
        {
            return Chartboost.hasRewardedVideo(DEFAULT_LOCATION);
        }

        public void CacheVideo()
        {
            if (IsVideoCached() == false)
            {
                Chartboost.cacheRewardedVideo(DEFAULT_LOCATION);
            }
        }

        public void ShowVideo()
        {
            // When no video is cached, this does nothing and raises no events, so callers get no
            // signal of the miss.
            if (IsVideoCached())
            {
                Chartboost.showRewardedVideo(DEFAULT_LOCATION);
            }
        }

        private void HandleDidDisplayRewardedVideo(CBLocation obj)
        {
            if (this.VideoStarted != null)
            {
                this.VideoStarted(this, EventArgs.Empty);
            }
        }

        private void HandleDidCloseRewardedVideo(CBLocation obj)
        {
            if (this.VideoFinished != null)
            {
                this.VideoFinished(this, EventArgs.Empty);
            }
        }

        private void HandleDidCompleteRewardedVideo(CBLocation arg1, int arg2)
        {
            if (this.VideoResult != null)
            {
                // VideoResult is raised only on completion, and always with true. A close raises
                // VideoFinished separately, so a video closed early produces no VideoResult.
                this.VideoResult(this, new AdsMediator.VideoResultEventArgs(true));
            }            
        }
    }
}
