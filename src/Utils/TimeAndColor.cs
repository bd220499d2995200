using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// A keyframe of a colour animation: the value to reach at a time from the start.
	/// </summary>
	public class TimeAndColor
	{
		public TimeAndColor(float time, Color color)
		{
			Time = time;
			Value = color;
		}

		public float Time { get; private set; }

		public Color Value { get; private set; }
	}
}
