// Stand-in for the Google Mobile Ads SDK: the size of a banner, named by the SDK's banner client
// interface; no banner is made here.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
	}
}
