using System;
using System.Collections.Generic;
using UnityEngine;
using peldador.Utils;

namespace peldador.Ads
{
    /// <summary>
    /// Singleton that tries providers in shuffled list order to show interstitials and rewarded
    /// videos, and preloads every provider every CACHE_INTERVAL seconds while caching is on.
    /// </summary>
    public class AdsMediator : MonoBehaviour
    {
        public static AdsMediator Instance { get; private set; }

        private const float DEFAULT_INTERSTITIAL_SHOW_COOLDOWN = 60f;
        private const float CACHE_INTERVAL = 27f;
        // The time (in seconds) after the interstitial dispatches the didHide, that this class should wait before being usable again
        private const float JUST_INTERACTED_TIMEOUT = 2f;
        private const float PROVIDER_RETURN_TIMEOUT = 3f;

        public event EventHandler<VideoResultEventArgs> VideoResult;
        public event EventHandler<EventArgs> VideoStarted;
        public event EventHandler<EventArgs> VideoFinished;
        #region Properties

        /// <summary>
        /// Determines whether a video is currently being shown
        /// </summary>
        /// <value><c>true</c> if is showing video; otherwise, <c>false</c>.</value>
        public bool IsShowingVideo { get; private set; }

        
        /// <summary>
        /// Determines whether an interstitial is currently being shown
        /// </summary>
        /// <value><c>true</c> if is showing interstitial; otherwise, <c>false</c>.</value>
        public bool IsShowingInterstitial { get; private set; }

        public bool ReadyToShowInterstitial
        {
            // Before Init the cooldown is 0, so this is already true, but ShowInterstitial also
            // needs mInitialized. Elapsed time counts from startup, so with the default 60 s
            // cooldown the first interstitial is allowed 60 s after launch, not 60 s after Init.
            get { return mShowInterstitialElapsed >= mInterstitialShowCooldown; }
        }

        public bool JustInteractedWithInterstitial
        {
            // Also true during the first 2 s after startup, since the elapsed time starts at 0.
            get { return mShowInterstitialElapsed <= JUST_INTERACTED_TIMEOUT; }
        }

        public bool HasVideoProviders
        {
            get { return mVideoProvidersArray.Count > 0; }
        }

        public bool HasInterstitialProviders
        {
            get { return mInterstitialProviderArray.Count > 0; }
        }
        #endregion

        /// <summary>
        /// Starts past the interval so the first Update runs a cache pass. If Init has not run yet,
        /// that pass does nothing but the timer still resets, so the first real preload can wait up
        /// to 27 s.
        /// </summary>
        private float mCacheElapsed = CACHE_INTERVAL + 1f;
        private float mInterstitialShowCooldown = 0f;

        private List<IInterstitialProvider> mInterstitialProviderArray = null;
        private List<IVideoProvider> mVideoProvidersArray = null;
        private float mShowInterstitialElapsed = 0f;
        private bool mInitialized = false;
        private bool mCaching = true;

        private SchedulePayload mProviderReturnTimeOutRoutine = null;
        private bool mWaitingProviderReturn = false;

        private Action mVideoStartedAction = null;
        private Action mVideoFinishedAction = null;
        private Action<bool> mVideoResultAction = null;

        // Initialize the singleton instance.
        static AdsMediator()
        {
            // The first access to any static member, such as Instance, creates the hosting
            // GameObject, so this component is never placed in a scene by hand.
            Instance = new GameObject("AdsMediator").AddComponent<AdsMediator>();
        }

        private void Awake()
        {
            // Keeps the mediator and its timers alive across scene loads.
            DontDestroyOnLoad(this);

            // Ensure the video flags are reset
            IsShowingInterstitial = false;
            IsShowingVideo = false;
        }

        public void Init(List<IAdProvider> adsProviderArray, float interstitialShowCooldown = DEFAULT_INTERSTITIAL_SHOW_COOLDOWN)
        {
            // Build and sort the interstitial providers
            mInterstitialProviderArray = new List<IInterstitialProvider>(adsProviderArray
                                                                         .Where(adProvider => adProvider is IInterstitialProvider)
                                                                         .Select(interstitialProvider => interstitialProvider as IInterstitialProvider));
            
            mVideoProvidersArray = new List<IVideoProvider>(adsProviderArray
                                                            .Where(adProvider => adProvider is IVideoProvider)
                                                            .Select(videoProvider => videoProvider as IVideoProvider));

            // Ordering by a random key gives a different provider order on each Init, so no
            // network is always asked first.
            mInterstitialProviderArray = new List<IInterstitialProvider>(System.Linq.Enumerable.OrderBy(mInterstitialProviderArray, provider => UnityEngine.Random.value));
            mVideoProvidersArray = new List<IVideoProvider>(System.Linq.Enumerable.OrderBy(mVideoProvidersArray, provider => UnityEngine.Random.value));

            // Only video providers are subscribed to events; interstitial results come back
            // through the callback passed to each show call.
            mVideoProvidersArray.ForEach((videoProvider) =>
            {
                videoProvider.VideoStarted += HandleVideoStarted;
                videoProvider.VideoFinished += HandleVideoFinished;
                videoProvider.VideoResult += HandleVideoResult;
            });

            mInterstitialShowCooldown = interstitialShowCooldown;
            mInitialized = true;
        }

        /// <summary>
        /// The video handlers call these actions directly, so they must be set before any provider
        /// raises a video event.
        /// </summary>
        public void SetVideoActions(Action videoStartedAction, Action videoFinishedAction, Action<bool> videoResultAction)
        {
            mVideoStartedAction = videoStartedAction;
            mVideoFinishedAction = videoFinishedAction;
            mVideoResultAction = videoResultAction;
        }

        public void ShowInterstitial(InterstitialResultHandler callback)
        {
            if (ReadyToShowInterstitial && mInitialized)
            {
                // Preloading pauses while an interstitial is being shown. It resumes after a
                // successful show, or when no provider has an ad.
                mCaching = false;
                IsShowingInterstitial = true;
                InternalShowInterstitial(0, callback);
            }
        }

        private void InternalShowInterstitial(int index, InterstitialResultHandler callback)
        {
            // This is the default result in case we can't find any
            // cached ads and arrived to the end of the list
            InterstitialResult failureResult = InterstitialResult.CreateFromFailure();

            // Providers without a cached ad are skipped by recursing to the next index, so the
            // recursion depth is at most the provider count.
            if (index < mInterstitialProviderArray.Count)
            {
                // Check if we have a cached ad
                if (mInterstitialProviderArray[index].IsInterstitialCached())
                {
                    // Set this flag here in case there are
                    // internal calls that sets it to false
                    mWaitingProviderReturn = true;

                    // This SchedulePayload is here to handle the cases
                    // where a provider NEVER sends back the result.
                    // If it hits the time out it means the provider is
                    // most likely having an network request error or used
                    // as wrongly and is ignoring the return..
                    mProviderReturnTimeOutRoutine = GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, () =>
                    {
                        // After 3 s with no answer, this provider's show is reported as a failure.
                        // Whichever arrives first, the timeout or the provider callback, is
                        // handled, and mWaitingProviderReturn turns the later one into a no-op.
                        InterstitialProviderReturn(index, callback, failureResult);
                    }, 1, PROVIDER_RETURN_TIMEOUT);

                    // Show the interstitial and pass the on-return-callback
                    mInterstitialProviderArray[index].ShowInterstitial(result =>
                    {
                        InterstitialProviderReturn(index, callback, result);
                    });
                }
                else
                {
                    InternalShowInterstitial(index + 1, callback);
                }
            }
            else
            {
                // Stop showing the interstitial and invoke
                // the got-result callback
                mCaching = true;
                IsShowingInterstitial = false;
                // No provider was involved, so the provider type passed is null.
                callback(failureResult, null);
            }
        }

        private void InterstitialProviderReturn(int index, InterstitialResultHandler callback, InterstitialResult result)
        {
            // Ignores a second return for the same show, such as a provider answering after the
            // timeout has already fired.
            if (mWaitingProviderReturn)
            {
                var provider = mInterstitialProviderArray[index];
                var providerType = provider.GetType();

                mWaitingProviderReturn = false;

                if (mProviderReturnTimeOutRoutine != null)
                {
                    mProviderReturnTimeOutRoutine.Stop();
                    mProviderReturnTimeOutRoutine = null;
                }

                // Only a success moves the provider to the end and restarts the timers below.
                if (result.Success)
                {
                    // By swapping places with the current provider, we are
                    // using a timed round-robin-like. Meaning that this
                    // "failed" request will have to wait until it has make its
                    // round until the end of the list until it gets
                    // checked again for ads available
                    mInterstitialProviderArray.RemoveAt(index);
                    mInterstitialProviderArray.Add(provider);

                    // Restarting elapsed time starts both the cooldown and the 2 s just-interacted
                    // window. Resetting the cache timer puts off the next preload by a full 27 s.
                    mShowInterstitialElapsed = 0f;
                    mCacheElapsed = 0f;
                    mCaching = true;
                    IsShowingInterstitial = false;
                }
                else
                {
                    // A provider that fails is passed over as one with no ad cached.
                    InternalShowInterstitial(index + 1, callback);
                    return;
                }

                // Dispatch the finished result
                callback(result, providerType);
            }
        }

        private void Cache()
        {
            if (mInitialized)
            {
                for (int i = 0; i < mInterstitialProviderArray.Count; i++)
                {
                    mInterstitialProviderArray[i].CacheInterstitial();
                }

                for (int i = 0; i < mVideoProvidersArray.Count; i++)
                {
                    mVideoProvidersArray[i].CacheVideo();
                }
            }
        }

        /// <summary>
        /// Elapsed time is capped at max(cooldown, 2 s) + 1, e.g. 61 s for a 60 s cooldown. That
        /// value still satisfies both flag checks and keeps the float from growing without bound.
        /// </summary>
        private void Update()
        {
            // We'll just ignore the least possible time in latter places
            mShowInterstitialElapsed = Mathf.Min(mShowInterstitialElapsed + Time.deltaTime, Mathf.Max(mInterstitialShowCooldown, JUST_INTERACTED_TIMEOUT) + 1f);
            mCacheElapsed += Time.deltaTime;

            if (mCacheElapsed >= CACHE_INTERVAL && mCaching)
            {
                Cache();
                mCacheElapsed = 0f;
            }
        }

        #region IsInterstitialAvailable

        public bool IsInterstitialAvailable()
        {
            if (mInitialized)
            {
                for (int i = 0; i < mInterstitialProviderArray.Count; i++)
                {
                    if (mInterstitialProviderArray[i].IsInterstitialCached())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion
        #region IsVideoAvailable
        
        public bool IsVideoAvailable()
        {
            if (mInitialized)
            {
                for (int i = 0; i < mVideoProvidersArray.Count; i++)
                {
                    if (mVideoProvidersArray[i].IsVideoCached())
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }
        #endregion

        public void ShowVideo()
        {
            if (mInitialized)
            {
                for (int i = 0; i < mVideoProvidersArray.Count; i++)
                {
                    if (mVideoProvidersArray[i].IsVideoCached())
                    {
                        // The shown provider moves to the end, so the next ShowVideo tries the
                        // others first. Only the first cached provider is shown, and the loop
                        // stops because the list has just changed.
                        mVideoProvidersArray[i].ShowVideo();

                        var currentProvider = mVideoProvidersArray[i];
                        mVideoProvidersArray.RemoveAt(i);
                        mVideoProvidersArray.Add(currentProvider);
                        break;
                    }
                }
            }
        }

        private void HandleVideoStarted(object sender, EventArgs e)
        {
            IsShowingVideo = true;
            mVideoStartedAction(); // force the call when the video starts

            if(VideoStarted != null)
                VideoStarted(this, e);
        }

        private void HandleVideoFinished(object sender, EventArgs e)
        {
            IsShowingVideo = false;
            mVideoFinishedAction(); // force the call when the video finishes


            if (VideoFinished != null)
                VideoFinished(this, e);
        }

        private void HandleVideoResult(object sender, EventArgs e)
        {
            // Providers must raise VideoResult with a VideoResultEventArgs, because the cast
            // result is read directly.
            mVideoResultAction((e as AdsMediator.VideoResultEventArgs).Success);

            if (VideoResult != null)
                VideoResult(this, e as AdsMediator.VideoResultEventArgs);
        }

        public class VideoResultEventArgs : EventArgs
        {
            public VideoResultEventArgs(bool success)
            {
                Success = success;
            }

            public bool Success { get; private set; }
        }
    }
}
