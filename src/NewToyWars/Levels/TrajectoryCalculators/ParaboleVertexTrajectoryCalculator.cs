using UnityEngine;

namespace peldador.NewToyWars.Levels.TrajectoryCalculators
{
	/// <summary>
	/// Takes the aimed point as the top of the parabola: the shot rises exactly to the point's
	/// height and is there, moving sideways only, when it reaches the point.
	/// </summary>
	public class ParaboleVertexTrajectoryCalculator : BaseTrajectoryCalculator
	{
		/// <summary>
		/// Rising Δy takes vy = √(−2·g·Δy) and lasts t = vy / −g; vx = Δx / t covers the horizontal
		/// distance in that time. For g −9.81 and a point 0.5 up and 1 across: vy ≈ 3.13, t ≈ 0.32,
		/// vx ≈ 3.13.
		/// </summary>
		public override Vector2 CalculateLaunchVelocity(Vector2 target, Vector2 origin)
		{
			float gravity = GetGravity();
			float verticalVelocity = Mathf.Sqrt(-2f * gravity * (target.y - origin.y));
			float timeToVertex = verticalVelocity / -gravity;
			return new Vector2((target.x - origin.x) / timeToVertex, verticalVelocity);
		}

		/// <summary>
		/// The time until the vertical speed runs out, which is when the shot reaches the top of its
		/// parabola.
		/// </summary>
		public override float CalculateTimeToArrive(Vector2 launchVelocity, Vector2 target, Vector2 origin)
		{
			return launchVelocity.y / -GetGravity();
		}
	}
}
