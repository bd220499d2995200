namespace GoogleMobileAds.Common
{
    /// <summary>
    /// This interface defines the callbacks invoked in response to various events which occur during
    /// the life cycle of the ad.
    /// </summary>
    internal interface IAdListener
    {
        /// <summary>
        /// Each method raises one ad life-cycle event. Closing and Closed are separate, so
        /// listeners can react before and after the ad is dismissed.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// The message is the failure reason passed through from the ad client.
        /// </summary>
        void FireAdFailedToLoad(string message);

        void FireAdOpened();

        void FireAdClosing();

        void FireAdClosed();

        void FireAdLeftApplication();
    }
}
