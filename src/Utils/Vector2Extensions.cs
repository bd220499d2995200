using UnityEngine;

namespace peldador.Utils
{
	public static class Vector2Extensions
	{
		/// <summary>
		/// Angle of the vector from the x axis, in radians from -π to π.
		/// </summary>
		public static float GetAngle(this Vector2 vector)
		{
			return Mathf.Atan2(vector.y, vector.x);
		}

		public static float GetDistanceSquared(this Vector2 vector, Vector2 other)
		{
			return (vector - other).sqrMagnitude;
		}
	}
}
