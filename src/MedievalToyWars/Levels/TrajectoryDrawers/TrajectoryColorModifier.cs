using peldador.NewToyWars.Levels.Elements;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.TrajectoryDrawers
{
	/// <summary>
	/// Colours the available aiming line by the strength of the shot: orange at the weakest launch
	/// speed, red at the strongest.
	/// </summary>
	[RequireComponent(typeof(TexturedLineRendererTrajectoryDrawer))]
	[DisallowMultipleComponent]
	public class TrajectoryColorModifier : MonoBehaviour
	{
		private TexturedLineRendererTrajectoryDrawer mTrajectoryDrawer;

		public void Initialize(Cannon cannon)
		{
			mTrajectoryDrawer = GetComponent<TexturedLineRendererTrajectoryDrawer>();
			cannon.OnAim += CannonOnAim;
		}

		/// <summary>
		/// The squared speed is placed between the launch limits (2.5 to 14); below or above them the
		/// end colours are kept.
		/// </summary>
		private void CannonOnAim(Cannon cannon, Vector2 velocity)
		{
			float strength = Mathf.InverseLerp(GameConstants.MINIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY, GameConstants.MAXIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY, velocity.sqrMagnitude);
			mTrajectoryDrawer.StartColorAvailable = Color.Lerp(GameConstants.STARTING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MIN, GameConstants.STARTING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MAX, strength);
			mTrajectoryDrawer.EndColorAvailable = Color.Lerp(GameConstants.ENDING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MIN, GameConstants.ENDING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MAX, strength);
		}
	}
}
