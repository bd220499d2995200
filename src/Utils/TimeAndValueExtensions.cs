/*
 * Splits keyframe arrays into parallel arrays that keep the input order, so element i of the times
 * belongs to element i of the values. Values are boxed as ValueType, so colours, floats and
 * vectors share one array type. A null array makes Array.ConvertAll throw ArgumentNullException.
 */
using System;
using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Splits keyframe tables into the times and values a code animation takes.
	/// </summary>
	public static class TimeAndValueExtensions
	{
		public static float[] GetTimes(this TimeAndScale[] keyframes)
		{
			return Array.ConvertAll(keyframes, keyframe => keyframe.Time);
		}

		public static float[] GetTimes(this TimeAndColor[] keyframes)
		{
			return Array.ConvertAll(keyframes, keyframe => keyframe.Time);
		}

		public static float[] GetTimes(this TimeAndFloat[] keyframes)
		{
			return Array.ConvertAll(keyframes, keyframe => keyframe.Time);
		}

		public static float[] GetTimes(this TimeAndVector3[] keyframes)
		{
			return Array.ConvertAll(keyframes, keyframe => keyframe.Time);
		}

		public static ValueType[] GetScales(this TimeAndScale[] keyframes)
		{
			// Each Vector3 is boxed, so the result holds copies of the scales.
			return Array.ConvertAll(keyframes, keyframe => (ValueType)keyframe.Scale);
		}

		public static ValueType[] GetValues(this TimeAndColor[] keyframes)
		{
			return Array.ConvertAll(keyframes, keyframe => (ValueType)keyframe.Value);
		}

		public static ValueType[] GetValues(this TimeAndFloat[] keyframes)
		{
			return Array.ConvertAll(keyframes, keyframe => (ValueType)keyframe.Value);
		}

		public static ValueType[] GetValues(this TimeAndVector3[] keyframes)
		{
			return Array.ConvertAll(keyframes, keyframe => (ValueType)keyframe.Value);
		}

		public static Vector3 GetFirstScale(this TimeAndScale[] keyframes)
		{
			// An empty array throws IndexOutOfRangeException here, and so do the other GetFirst
			// methods.
			return keyframes[0].Scale;
		}

		public static Color GetFirstValue(this TimeAndColor[] keyframes)
		{
			return keyframes[0].Value;
		}

		public static float GetFirstValue(this TimeAndFloat[] keyframes)
		{
			return keyframes[0].Value;
		}
	}
}
