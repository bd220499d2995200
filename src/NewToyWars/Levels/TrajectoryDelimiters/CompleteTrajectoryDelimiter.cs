using UnityEngine;

namespace peldador.NewToyWars.Levels.TrajectoryDelimiters
{
	/// <summary>
	/// Draws the whole parabola: up to the aimed point and down again to the height the shot left
	/// from, twice as long as the basic path.
	/// </summary>
	public class CompleteTrajectoryDelimiter : BaseTrajectoryDelimiter
	{
		public override Vector2[] GetPoints(Vector2 bombExitPosition, Vector2 launchVelocity, Vector2 touchedWorldPosition, float timeToArrive, float yGravity)
		{
			return SamplePath(bombExitPosition, launchVelocity, yGravity, timeToArrive * 2f, POINTS_PER_TIME_TO_ARRIVE * 2);
		}
	}
}
