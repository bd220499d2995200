/*
 * Seven ad screen anchors with explicit values, from TopLeft at 0 to BottomRight at 6.
 */
namespace peldador.Admob
{
	public enum AdMobAdPositionType
	{
		TopLeft = 0,
		TopCenter = 1,
		TopRight = 2,
		Centered = 3,
		BottomLeft = 4,
		BottomCenter = 5,
		BottomRight = 6
	}
}
