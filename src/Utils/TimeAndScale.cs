using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// A keyframe of a scale animation: the value to reach at a time from the start.
	/// </summary>
	public class TimeAndScale
	{
		public TimeAndScale(float time, Vector3 scale)
		{
			Time = time;
			Scale = scale;
		}

		public float Time { get; private set; }

		public Vector3 Scale { get; private set; }
	}
}
