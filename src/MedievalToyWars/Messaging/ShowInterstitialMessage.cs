/*
 * Queues an interstitial ad as a map message. The message reports itself deliverable only when the
 * ads manager says an interstitial can be shown with internet available. Delivery hands the
 * caller's hang-up action to the ad so that it runs when the ad's completion callback fires.
 */
using System;

using peldador.Ads;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.NewToyWars.Messaging;

namespace peldador.MedievalToyWars.Messaging
{
    public class ShowInterstitialMessage : BaseMessage
    {
        private Action mHangUpAction;

        #region Constructors


        public ShowInterstitialMessage() : base()
        {
        }
        #endregion


        #region Properties
        public override bool NeedsToDeliver
        {
            get
            {
                // Every read of this getter that finds no ad available logs a
                // TimeToShowInterstitial analytics event, so repeated checks log repeated events.
                bool hasInterstitial = HasInterstitialAvailable();
                
                if (!hasInterstitial)
                    AnalyticsController.LogEventWithParameters(new TimeToShowInterstitial());

                return hasInterstitial;
            }
        }

        public override int Priority
        {
            get 
            {
                return -999;
            }
        }
        #endregion


        #region Private methods
        private bool HasInterstitialAvailable()
        {
            InterstitialVerificationResult canShow = AdsManager.IsInterstitialAndInternetAvailable();
            return canShow == InterstitialVerificationResult.CanShow;
        }
        #endregion


        #region BaseMessage implementation
        public override bool Deliver(Action dropHangUpAction)
        {            
            mHangUpAction = dropHangUpAction;
            // The callback ignores its success and provider arguments, so the stored hang-up
            // action runs whenever the ads manager invokes it.
            bool hasShowned = AdsManager.TryShowInterstitial(InterstitialScenario.Map, (success, provider) =>
            {
                mHangUpAction();
            });

            if (hasShowned)
                return true;
            else
                return false;
        }
        #endregion
    }
}
