using System;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.TextureLoader;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.TrajectoryDrawers
{
	/// <summary>
	/// While the cannon aims, cycles the aiming line through the textures of the selected
	/// ammunition's trajectory animation, TRAJECTORY_ANIMATION_FRAMES_PER_SECOND frames a second.
	/// An ammunition with no animation leaves the texture as it is.
	/// </summary>
	[RequireComponent(typeof(TexturedLineRendererTrajectoryDrawer))]
	[DisallowMultipleComponent]
	public class TrajectoryAnimationModifier : MonoBehaviour
	{
		private TexturedLineRendererTrajectoryDrawer mTrajectoryDrawer;

		/// <summary>
		/// The texture ids of the selected ammunition, empty when it has no animation.
		/// </summary>
		private string[] mTexturesIds = new string[0];

		private bool mIsAiming;
		private float mAnimationTime;

		/// <summary>
		/// As in TrajectorySizeModifier, the first selection is read from the generator.
		/// </summary>
		public void Initialize(BallisticLevelController ballisticLevelController, Cannon cannon)
		{
			mTrajectoryDrawer = GetComponent<TexturedLineRendererTrajectoryDrawer>();
			ballisticLevelController.AmmunitionSelected += OnAmmunitionSelected;
			cannon.OnStartAiming += CannonOnStartAiming;
			cannon.OnEndAiming += CannonOnStopAiming;
			cannon.OnFire += CannonOnFire;

			if (PoolAmmunitionGenerator.AmmunitionToGenerate != null)
			{
				OnAmmunitionSelected(PoolAmmunitionGenerator.AmmunitionToGenerate);
			}
		}

		private void OnAmmunitionSelected(Type ammunitionType)
		{
			TrajectoryConfiguration trajectoryConfiguration = GameConstants.TRAJECTORY_CONFIGURATIONS[ammunitionType];
			mTexturesIds = trajectoryConfiguration.HasAnimation ? trajectoryConfiguration.AnimationConfiguration.GetTexturesNames().ToArray() : new string[0];
		}

		private void CannonOnStartAiming(Cannon cannon)
		{
			mIsAiming = true;
			mAnimationTime = 0f;
			ShowCurrentFrame();
		}

		private void CannonOnStopAiming(Cannon cannon)
		{
			mIsAiming = false;
		}

		private void CannonOnFire(Cannon cannon, Vector2 velocity, Ammunition ammunition)
		{
			mIsAiming = false;
		}

		private void Update()
		{
			if (mIsAiming)
			{
				mAnimationTime += Time.deltaTime;
				ShowCurrentFrame();
			}
		}

		/// <summary>
		/// The frame loops: at 10 frames a second, 0.55 s into the aim of a five-frame animation
		/// shows frame 0 again.
		/// </summary>
		private void ShowCurrentFrame()
		{
			if (mTexturesIds.Length > 0)
			{
				int frame = (int)(mAnimationTime * GameConstants.TRAJECTORY_ANIMATION_FRAMES_PER_SECOND) % mTexturesIds.Length;
				mTrajectoryDrawer.Texture = TextureLoaderManager.GetTexture<Texture>(mTexturesIds[frame]);
			}
		}
	}
}
