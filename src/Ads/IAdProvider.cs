namespace peldador.Ads
{
	/// <summary>
	/// Common base of the ad network wrappers; the mediator sorts them by the interstitial and
	/// video interfaces they also implement.
	/// </summary>
	public interface IAdProvider
	{
	}
}
