using UnityEngine;

namespace peldador.Utils
{
	public static class RigidbodyExtensions
	{
		/// <summary>
		/// Keeps the body in its plane: no movement along z and no turning about x or y, so it only
		/// moves in x and y and spins about z.
		/// </summary>
		public static void Set2DMode(this Rigidbody rigidbody)
		{
			rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		}
	}
}
