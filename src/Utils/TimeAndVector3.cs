using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// A keyframe of a vector animation: the value to reach at a time from the start.
	/// </summary>
	public class TimeAndVector3
	{
		public TimeAndVector3(float time, Vector3 value)
		{
			Time = time;
			Value = value;
		}

		public float Time { get; private set; }

		public Vector3 Value { get; private set; }
	}
}
