using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// A keyframe of a float animation: the value to reach at a time from the start.
	/// </summary>
	public class TimeAndFloat
	{
		public TimeAndFloat(float time, float value)
		{
			Time = time;
			Value = value;
		}

		public float Time { get; private set; }

		public float Value { get; private set; }
	}
}
