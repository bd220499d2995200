// Stand-in for the Google Mobile Ads SDK: the arguments of a failed ad load.
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
	}
}
