/*
 * Animates a flying character with a breakable shield. RandomTimeActionMaker starts the default
 * clip. Shielded asks CanUseShield before shielding and reports state changes, which play
 * Shielding and then FlyingWithShield. An explosion while shielded uses up the shield, scatters
 * its pieces and returns to the Flying clip; any other explosion goes to the base class. Frames
 * tagged with the collider event rebuild the colliders so the hit shape follows the drawing.
 */
using System;
using UnityEngine;
using peldador.MedievalToyWars.Effects;
using peldador.NewToyWars;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Elements.Pieces;
using peldador.NewToyWars.Movements;
using peldador.tk2d;
using peldador.Utils;

namespace peldador.MedievalToyWars.Levels.Elements
{
	[RequireComponent(typeof(Shielded))]
	[RequireComponent(typeof(Tk2dAdvancedColliderBuilder))]
	[RequireComponent(typeof(RandomTimeActionMaker))]
	[RequireComponent(typeof(tk2dSpriteAnimator))]
	public class AlliedBalloon : FlyingCharacter
	{
		#region Fields and Properties
		
		private const string CHANGE_COLLIDER_TRRIGER_INFO = "CHANGE_COLLIDER";
		
		/// <summary>
		/// The sprite animator.
		/// </summary>
		private tk2dSpriteAnimator mSpriteAnimator;
		
		/// <summary>
		/// The shielded component.
		/// </summary>
		private Shielded mShielded;
		
		/// <summary>
		/// The shield parts.
		/// </summary>
		private BasePiece[] mShieldParts;

		/// <summary>
		/// The piece manager.
		/// </summary>
		private PieceManager mPieceManager;

		/// <summary>
		/// The advanced collider builder.
		/// </summary>
		private Tk2dAdvancedColliderBuilder mAdvancedColliderBuilder;

		#endregion
		
		#region Methods

		#region Mono-Behaviour
		
		protected override void Awake()
		{
			base.Awake();
			mSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
			mSpriteAnimator.AnimationCompleted = OnAnimationCompleted;
			mSpriteAnimator.AnimationEventTriggered = OnAnimationEventTriggered;
			mShielded = GetComponent<Shielded>();
			mShielded.CanUseShieldDelegate = CanUseShield;
			mShielded.OnShieldedStateChanged += OnShieldedStateChanged;
			var timeActionMaker = GetComponent<RandomTimeActionMaker>();
			timeActionMaker.DoActionDelegate = PlayStartAnimation;
			// Passing true includes inactive children, so shield pieces that stay hidden until the
			// shield breaks are still found.
			mShieldParts = GetComponentsInChildren<BasePiece>(true);
			mPieceManager = GetComponent<PieceManager>();
			mAdvancedColliderBuilder = GetComponent<Tk2dAdvancedColliderBuilder>();
		}

		#endregion
		
		#region Spawning

		private void PlayStartAnimation()
		{
			mSpriteAnimator.Play();
		}

		#endregion

		#region Reaction Events 

		private void OnShieldedStateChanged(Shielded shielded)
		{
			if (shielded.IsUsingShield)
			{
				UseShield();
			}
		}
		
		private bool CanUseShield()
		{
			// A falling balloon cannot raise its shield.
			return !IsFalling;
		}
		
		private void OnAnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameIndex)
		{
			if (clip.frames[frameIndex].eventInfo.Equals(CHANGE_COLLIDER_TRRIGER_INFO))
			{
				mAdvancedColliderBuilder.RefreshAdvancedColliders();
			}
		}
		
		private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
		{
			// Chains the Shielding clip into FlyingWithShield once it completes; other clips end
			// with no follow-up here.
			if (clip.name.Equals(AlliedBalloonAnimations.Shielding.ToString()))
			{
				mSpriteAnimator.Play(AlliedBalloonAnimations.FlyingWithShield.ToString());
			}
		}
		
		#endregion

		#region Skills

		private void UseShield()
		{
			mSpriteAnimator.Play(AlliedBalloonAnimations.Shielding.ToString());
		}
		
		private void RemoveShield(Vector3 point, float radius)
		{
			SoundController.PlayShieldBreakSound(this);
			mShielded.RemoveShield();
			// Each piece is shown and moved under the balloon's parent, so it no longer follows
			// the balloon. It is then run with a payload built from the explosion point and
			// radius.
			mShieldParts.ForEach(shieldPart =>
			{
				shieldPart.gameObject.SetActive(true);
				shieldPart.transform.parent = transform.parent;
				shieldPart.Run(PiecesHelper.CreateDefaultActionPayload(point, radius));
			});
			mSpriteAnimator.Play(AlliedBalloonAnimations.Flying.ToString());
		}
		
		#endregion

		protected override void OnExplosionReceived(Vector3 point, float radius)
		{
			if (mShielded.IsUsingShield)
			{
				RemoveShield(point, radius);
			}
			else
			{
				base.OnExplosionReceived(point, radius);
			}
		}
		
		protected override void OnExplode(Vector3 contactPoint)
		{
			mSpriteAnimator.Play(AlliedBalloonAnimations.Dying.ToString());
			// Turns the dying sprite to face the current way of a horizontal limited line
			// movement.
			SetSpriteFlip();
			SoundController.PlayDeathSound(this);
		}
		
		protected override void OnKill(Vector3 contactPoint)
		{
			var explosion = ExplosionEffectGenerator.GetExplosion(ExplosionTypes.WeakExplosion, transform.parent);
			// The explosion is placed at the contact point, one unit lower on z.
			explosion.Run(new Vector3(contactPoint.x, contactPoint.y, contactPoint.z - 1));
		}

		protected override void OnTurn(LinearMovementWay newWay)
		{
			transform.Flip(Coordinate3D.X, newWay == LinearMovementWay.ToMaximum);
		}

		private void SetSpriteFlip() 
		{
			if (Movement is LimitedLineMovement)
			{
				var limitedLineMovement = (LimitedLineMovement) Movement;

				// Flips only for limited line movements that are either not linear or linear and
				// horizontal; vertical linear movement keeps its facing.
				if (!(Movement is LinearMovement) || ((LinearMovement) Movement).Direction == LinearMovementDirection.Horizontal)
				{
					transform.Flip(Coordinate3D.X, limitedLineMovement.CurrentWay == LinearMovementWay.ToMaximum);
				}	
			}
		}
		
		#endregion
	}
}
