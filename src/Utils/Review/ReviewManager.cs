namespace peldador.Utils.Review
{
	/// <summary>
	/// Holds the review method of the platform, registered at start, and opens it on request.
	/// </summary>
	public static class ReviewManager
	{
		private static IReviewMethod sReviewMethod;

		/// <summary>
		/// Whether a review method has been registered.
		/// </summary>
		public static bool HasReviewMethod
		{
			get
			{
				return sReviewMethod != null;
			}
		}

		public static void Initialize(IReviewMethod reviewMethod)
		{
			sReviewMethod = reviewMethod;
		}

		/// <summary>
		/// Opens the registered method's review intent.
		/// </summary>
		public static void OpenIntent()
		{
			sReviewMethod.OpenIntent();
		}
	}
}
