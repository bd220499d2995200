/*
 * Review flow exposing whether a review is in progress and a call to open it.
 */
namespace peldador.Utils.Review
{
	public interface IReviewMethod
	{
		bool IsMakingReview { get; }

		void OpenIntent();
	}
}
