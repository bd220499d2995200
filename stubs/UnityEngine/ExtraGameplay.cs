// Stand-in for the Unity engine: members the gameplay (trajectory colours, texture streaming) uses
// beyond the lead's engine files.
namespace UnityEngine
{
	public static partial class Mathf
	{
		/// <summary>Where value lies between a and b, from 0 to 1 (clamped).</summary>
		public static float InverseLerp(float a, float b, float value)
		{
			if (a == b)
			{
				return 0f;
			}
			return Clamp01((value - a) / (b - a));
		}
	}

	public static partial class Resources
	{
		/// <summary>Nothing is held in memory by this stand-in, so there is nothing to free.</summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		/// <summary>Nothing is held in memory by this stand-in; the operation is done at once.</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true };
		}
	}
}
