using peldador.NewToyWars;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
	/// <summary>
	/// A villager standing in the level; the level is lost as soon as one dies. The shield
	/// consumable protects it from one blast.
	/// </summary>
	[RequireComponent(typeof(Animator))]
	[RequireComponent(typeof(RandomTimeActionMaker))]
	[RequireComponent(typeof(Shielded))]
	public class Villager : StaticCharacter
	{
		private Animator mAnimator;
		private Shielded mShielded;

		protected override void Awake()
		{
			base.Awake();

			mAnimator = GetComponent<Animator>();
			GetComponent<RandomTimeActionMaker>().DoActionDelegate = PlayIdleAnimation;

			mShielded = GetComponent<Shielded>();
			// A dead villager cannot raise the shield.
			mShielded.CanUseShieldDelegate = () => CurrentCharacterState == CharacterState.Alive;
			mShielded.OnShieldedStateChanged += OnShieldedStateChanged;
		}

		private void PlayIdleAnimation()
		{
			if (CurrentCharacterState == CharacterState.Alive && !mShielded.IsUsingShield)
			{
				mAnimator.Play(VillagerAnimations.VillagerIdle.ToString());
			}
		}

		private void OnShieldedStateChanged(Shielded shielded)
		{
			mAnimator.Play((shielded.IsUsingShield ? VillagerAnimations.VillagerShield : VillagerAnimations.VillagerIdle).ToString());
		}

		/// <summary>
		/// A shielded villager loses the shield instead of its life.
		/// </summary>
		protected override void OnExplode(Vector3 point, float radius)
		{
			if (mShielded.IsUsingShield)
			{
				SoundController.PlayShieldBreakSound(this);
				mShielded.RemoveShield();
			}
			else
			{
				base.OnExplode(point, radius);
				mAnimator.Play(VillagerAnimations.VillagerDying.ToString());
				SoundController.PlayDeathSound(this);
			}
		}
	}
}
