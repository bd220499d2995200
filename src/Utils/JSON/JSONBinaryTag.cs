/*
 * Binary JSON node tags, valued from 1 for Array up to 7 for FloatValue.
 */
namespace peldador.Utils.JSON
{
	public enum JSONBinaryTag
	{
		Array		= 1,
		Class		= 2,
		Value		= 3,
		IntValue	= 4,
		DoubleValue	= 5,
		BoolValue	= 6,
		FloatValue	= 7
	};
}
