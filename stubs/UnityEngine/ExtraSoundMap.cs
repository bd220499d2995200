// Stand-in for the Unity engine: members the sound and the map use beyond the lead's engine files.
namespace UnityEngine
{
	public static partial class Mathf
	{
		/// <summary>Moves current towards target by at most maxDelta.</summary>
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Mathf.Abs(target - current) <= maxDelta)
			{
				return target;
			}
			return current + Mathf.Sign(target - current) * maxDelta;
		}
	}
}
