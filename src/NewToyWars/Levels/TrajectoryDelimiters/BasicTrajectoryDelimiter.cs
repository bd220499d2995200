using UnityEngine;

namespace peldador.NewToyWars.Levels.TrajectoryDelimiters
{
	/// <summary>
	/// Draws the path only up to the aimed point.
	/// </summary>
	public class BasicTrajectoryDelimiter : BaseTrajectoryDelimiter
	{
		public override Vector2[] GetPoints(Vector2 bombExitPosition, Vector2 launchVelocity, Vector2 touchedWorldPosition, float timeToArrive, float yGravity)
		{
			return SamplePath(bombExitPosition, launchVelocity, yGravity, timeToArrive, POINTS_PER_TIME_TO_ARRIVE);
		}
	}
}
