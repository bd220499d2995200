using UnityEngine;

namespace peldador.Utils
{
	public static class TransformExtensions
	{
		/// <summary>
		/// Mirrors the object on the given axes: a negative local scale there when flipped, a
		/// positive one otherwise.
		/// </summary>
		public static void Flip(this Transform transform, Coordinate3D axis, bool flipped)
		{
			Vector3 scale = transform.localScale;
			float sign = flipped ? -1F : 1F;
			transform.localScale = new Vector3((axis & Coordinate3D.X) != 0 ? sign * Mathf.Abs(scale.x) : scale.x,
			                                   (axis & Coordinate3D.Y) != 0 ? sign * Mathf.Abs(scale.y) : scale.y,
			                                   (axis & Coordinate3D.Z) != 0 ? sign * Mathf.Abs(scale.z) : scale.z);
		}
	}
}
