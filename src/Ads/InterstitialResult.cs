namespace peldador.Ads
{
	/// <summary>
	/// Outcome of one interstitial show: a failure, or a success that tells whether the ad was
	/// clicked.
	/// </summary>
	public class InterstitialResult
	{
		private InterstitialResult(bool success, bool clicked)
		{
			Success = success;
			Clicked = clicked;
		}

		public bool Success { get; private set; }

		public bool Clicked { get; private set; }

		/// <summary>
		/// A failure is never counted as clicked.
		/// </summary>
		public static InterstitialResult CreateFromFailure()
		{
			return new InterstitialResult(false, false);
		}

		public static InterstitialResult CreateFromSuccess(bool clicked)
		{
			return new InterstitialResult(true, clicked);
		}
	}
}
