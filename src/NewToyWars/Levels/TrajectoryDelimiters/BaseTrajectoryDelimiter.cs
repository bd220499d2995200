using UnityEngine;

namespace peldador.NewToyWars.Levels.TrajectoryDelimiters
{
	/// <summary>
	/// Decides how much of a shot's path is drawn while aiming, as points along the path.
	/// </summary>
	public abstract class BaseTrajectoryDelimiter
	{
		/// <summary>
		/// Points taken for each stretch of the path as long as the flight to the aimed point.
		/// </summary>
		protected const int POINTS_PER_TIME_TO_ARRIVE = 20;

		public abstract Vector2[] GetPoints(Vector2 bombExitPosition, Vector2 launchVelocity, Vector2 touchedWorldPosition, float timeToArrive, float yGravity);

		/// <summary>
		/// Evenly timed points of the flight from the exit, from time 0 to duration, both included.
		/// </summary>
		protected static Vector2[] SamplePath(Vector2 bombExitPosition, Vector2 launchVelocity, float yGravity, float duration, int numberOfSegments)
		{
			Vector2[] points = new Vector2[numberOfSegments + 1];
			for (int i = 0; i <= numberOfSegments; i++)
			{
				float time = duration * i / numberOfSegments;
				points[i] = new Vector2(bombExitPosition.x + launchVelocity.x * time,
				                        bombExitPosition.y + launchVelocity.y * time + 0.5f * yGravity * time * time);
			}
			return points;
		}
	}
}
