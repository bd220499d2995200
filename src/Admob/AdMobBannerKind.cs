/*
 * Banner size choices: three fixed pixel sizes and two smart banner orientations.
 */
namespace peldador.Admob
{
	public enum AdMobBannerKind
	{
		Phone320x50,
		Tablet468x60,
		Tablet728x90,
		SmartBannerLandscape,
		SmartBannerPortrait
	}
}
