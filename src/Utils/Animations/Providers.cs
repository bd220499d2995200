using System;

namespace peldador.Utils.Animations
{
	/// <summary>
	/// Builds the keyframe arrays of a one-step code animation.
	/// </summary>
	public static class Providers
	{
		public static float[] SingleTime(float time)
		{
			return new float[] { time };
		}

		public static ValueType[] Single(ValueType value)
		{
			return new ValueType[] { value };
		}
	}
}
