namespace peldador.MedievalToyWars
{
	/// <summary>
	/// Reasons an interstitial check can give, ending with CanShow when showing is allowed.
	/// </summary>
	public enum InterstitialVerificationResult
	{
		DoesNotSupportInterstitials,
		HasNoAdsPurchased,
		NoInternetConnection,
		InCooldown,
		NoInterstitialCached,
		CanShow
	}
}
