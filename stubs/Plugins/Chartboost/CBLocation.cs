// Stand-in for the Chartboost SDK: the named place in the game where an ad is shown.
namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();

		private CBLocation()
		{
		}
	}
}
