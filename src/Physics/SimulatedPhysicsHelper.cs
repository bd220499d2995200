using UnityEngine;

namespace peldador.Physics
{
	/// <summary>
	/// Closed-form motion formulas, used to predict a body's movement without stepping the physics
	/// engine.
	/// </summary>
	public static class SimulatedPhysicsHelper
	{
		/// <summary>
		/// Torricelli's equation: the speed of a body thrown at initialVelocity after it has risen
		/// height under gravity, √(v0² + 2·g·h). Gravity is signed (negative pulls down), so rising
		/// slows the body; a height it cannot reach gives NaN.
		/// </summary>
		public static float CalculateFinalVelocityTorricelli(float initialVelocity, float gravity, float height)
		{
			return Mathf.Sqrt(initialVelocity * initialVelocity + 2f * gravity * height);
		}
	}
}
