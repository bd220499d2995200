namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents gender for whom the ad request is targeting.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is pinned to 0, so a default-initialised Gender means no targeting.
        /// </summary>
        Unknown=0,
        Male,
        Female
    }
}
