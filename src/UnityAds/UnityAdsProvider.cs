/*
 * Wraps Unity Ads video for a single zone. The constructor initialises the SDK with the app id and
 * test mode. Readiness comes from the SDK alone, because CacheVideo does nothing. ShowVideo shows
 * only a ready video. It raises VideoStarted right after the call to Show, and it raises
 * VideoFinished and then VideoResult from the SDK's result callback.
 */
namespace peldador.UnityAds
{
    using System;
    using peldador.Ads;
    using UnityEngine;
    using UnityEngine.Advertisements;
    
    public class UnityAdsProvider : IAdProvider, IVideoProvider
    {
        private string mVideoZoneId;

        public UnityAdsProvider(string appId, string videoZoneId, bool testMode = false)
        {
            Advertisement.Initialize(appId, testMode);
            this.mVideoZoneId = videoZoneId;
        }

        public event EventHandler<EventArgs> VideoStarted;
        public event EventHandler<EventArgs> VideoFinished;
        public event EventHandler<EventArgs> VideoResult;
        
        public bool IsVideoCached()
        {
            return Advertisement.isReady(this.mVideoZoneId);
        }

        public void CacheVideo()
        {
        }

        public void ShowVideo()
        {       
            if (IsVideoCached())
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = result =>
                {
                    // Only ShowResult.Finished counts as success. Any other result, such as a skip
                    // or a failure, reports false.
                    bool success = (result == ShowResult.Finished);
                    if (VideoFinished != null) VideoFinished(this, EventArgs.Empty);
                    if (VideoResult != null) VideoResult(this, new AdsMediator.VideoResultEventArgs(success));
                };
                                
                Advertisement.Show(this.mVideoZoneId, options);
                // This fires once Show returns, not on a display event from the SDK.
                if (VideoStarted != null) VideoStarted(this, EventArgs.Empty);
            }            
        }
    }
}
