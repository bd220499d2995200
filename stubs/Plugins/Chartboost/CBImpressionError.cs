// Stand-in for the Chartboost SDK: why an ad could not be loaded or shown.
namespace ChartboostSDK
{
	public enum CBImpressionError
	{
		Internal,
		NoAdFound
	}
}
