using System;
using peldador.NewToyWars.Levels;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.TrajectoryDrawers
{
	/// <summary>
	/// Gives the aiming line the starting width of the selected ammunition's trajectory
	/// configuration.
	/// </summary>
	[RequireComponent(typeof(TexturedLineRendererTrajectoryDrawer))]
	[DisallowMultipleComponent]
	public class TrajectorySizeModifier : MonoBehaviour
	{
		private TexturedLineRendererTrajectoryDrawer mTrajectoryDrawer;

		/// <summary>
		/// The level controller selects its first ammunition in its own Awake, which may come before
		/// the gameplay view builds the drawer, so the generator's current type is taken first; the
		/// next selection replaces it.
		/// </summary>
		public void Initialize(BallisticLevelController ballisticLevelController)
		{
			mTrajectoryDrawer = GetComponent<TexturedLineRendererTrajectoryDrawer>();
			ballisticLevelController.AmmunitionSelected += OnAmmunitionSelected;

			if (PoolAmmunitionGenerator.AmmunitionToGenerate != null)
			{
				OnAmmunitionSelected(PoolAmmunitionGenerator.AmmunitionToGenerate);
			}
		}

		private void OnAmmunitionSelected(Type ammunitionType)
		{
			mTrajectoryDrawer.StartingWidth = GameConstants.TRAJECTORY_CONFIGURATIONS[ammunitionType].StartingWidth;
		}
	}
}
