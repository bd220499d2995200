// Stand-in for the Google Mobile Ads SDK: an ad request, built with AdRequest.Builder. It carries
// no targeting here.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		private AdRequest()
		{
		}

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
