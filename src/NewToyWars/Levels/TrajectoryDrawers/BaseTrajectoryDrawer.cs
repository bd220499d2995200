using UnityEngine;

namespace peldador.NewToyWars.Levels.TrajectoryDrawers
{
	/// <summary>
	/// Shows the aimed path, looking different when the shot cannot be fired.
	/// </summary>
	public abstract class BaseTrajectoryDrawer : MonoBehaviour
	{
		public abstract void Draw(Vector2[] points, bool canShoot);

		public abstract void Clear();
	}
}
