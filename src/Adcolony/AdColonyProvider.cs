/*
 * Turns the AdColony plugin's static callbacks into instance events and offers rewarded-video
 * checks and playback for the first configured zone. The constructor assigns the static callbacks
 * before calling Configure, so a newly constructed provider takes over the callbacks from any
 * earlier instance.
 */
using System;
using peldador.Ads;

namespace peldador.Adcolony
{
    public class AdColonyProvider : IAdProvider, IVideoProvider
    {
        private string mAppId;
        private string[] mZoneIds;

        public AdColonyProvider(String appVersion, String appId, params String[] zoneIds)
        {
            mAppId = appId;
            mZoneIds = zoneIds;

            AdColony.OnVideoStarted = HandleVideoStarted;
            AdColony.OnV4VCResult = HandleV4VCResult;
            AdColony.OnVideoFinished = HandleVideoFinished;
            
            AdColony.Configure(appVersion, appId, zoneIds);
        }

        public event EventHandler<EventArgs> VideoStarted;
        
        public event EventHandler<EventArgs> VideoFinished;
        
        public event EventHandler<EventArgs> VideoResult;

        private void HandleVideoStarted() {
            if (VideoStarted != null) VideoStarted(this, EventArgs.Empty);
        }

        private void HandleVideoFinished(bool ad_shown) {
            if (VideoFinished != null) VideoFinished(this, EventArgs.Empty);
        }

        private void HandleV4VCResult(bool success, string name, int amount) {
            // Only the success flag is forwarded; the reward name and amount are dropped.
            if (VideoResult != null) VideoResult(this, new global::peldador.Ads.AdsMediator.VideoResultEventArgs(success));
        }

        public bool IsVideoCached() {
            // Only the first zone is checked, so an empty zone list throws
            // IndexOutOfRangeException here.
            return AdColony.IsV4VCAvailable(mZoneIds[0]);
        }

        /// <summary>
        /// Does nothing; IsVideoCached is the only readiness check this class offers.
        /// </summary>
        public void CacheVideo() {

        }

        public void ShowVideo() {
            if (IsVideoCached()) {
                // Nothing plays and nothing is raised when no video is available.
                AdColony.ShowV4VC(false);
            }
        }
    }
}
