using UnityEngine;

namespace peldador.NewToyWars.Levels.TrajectoryCalculators
{
	/// <summary>
	/// Turns an aimed point into the launch velocity of a shot and the time the shot takes to get
	/// there, under the physics gravity.
	/// </summary>
	public abstract class BaseTrajectoryCalculator
	{
		/// <summary>
		/// The signed vertical gravity; negative pulls down.
		/// </summary>
		public float GetGravity()
		{
			return UnityEngine.Physics.gravity.y;
		}

		public abstract Vector2 CalculateLaunchVelocity(Vector2 target, Vector2 origin);

		public abstract float CalculateTimeToArrive(Vector2 launchVelocity, Vector2 target, Vector2 origin);
	}
}
