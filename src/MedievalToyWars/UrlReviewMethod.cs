using peldador.Utils.Review;
using UnityEngine;

namespace peldador.MedievalToyWars
{
	/// <summary>
	/// Reviews the game through its review address (GameConstants.REVIEW_URL_FORMAT with the
	/// game's review alias), opened in the browser of the device.
	/// </summary>
	public class UrlReviewMethod : IReviewMethod
	{
		private bool mIsMakingReview;

		/// <summary>
		/// True once the review address has been opened.
		/// </summary>
		public bool IsMakingReview
		{
			get
			{
				return mIsMakingReview;
			}
		}

		public void OpenIntent()
		{
			mIsMakingReview = true;
			Application.OpenURL(string.Format(GameConstants.REVIEW_URL_FORMAT, GameConstants.TINY_EMPIRE_REVIEW_ALIAS));
		}
	}
}
