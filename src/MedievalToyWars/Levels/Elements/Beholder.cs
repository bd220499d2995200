/*
 * Animates a flying character and its death. RandomTimeActionMaker starts the default clip, and
 * frames tagged with the collider event rebuild the colliders to match the drawing. A turn flips
 * the character on X. When it explodes it plays the Dying clip and a death sound, and a kill adds
 * an arcane effect and its sound on top of a weak explosion.
 */
using System;
using UnityEngine;
using peldador.MedievalToyWars.Effects;
using peldador.tk2d;
using peldador.Utils;

namespace peldador.MedievalToyWars.Levels.Elements
{
	[RequireComponent(typeof(tk2dSpriteAnimator))]
	[RequireComponent(typeof(RandomTimeActionMaker))]
	[RequireComponent(typeof(Tk2dAdvancedColliderBuilder))]
	public class Beholder : FlyingCharacter
	{
		#region Fields and Properties
		
		private const string CHANGE_COLLIDER_TRIGGER_EVENT = "CHANGE_COLLIDER";
		
		/// <summary>
		/// The sprite animator.
		/// </summary>
		private tk2dSpriteAnimator mSpriteAnimator;
		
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
			mSpriteAnimator.AnimationEventTriggered = OnAnimationEventTriggered;

			var timeActionMaker = GetComponent<RandomTimeActionMaker>();
			timeActionMaker.DoActionDelegate = PlayStartAnimation;

			mAdvancedColliderBuilder = GetComponent<Tk2dAdvancedColliderBuilder>();
		}
		
		#endregion
		
		private void OnAnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameIndex)
		{
			// Only frames whose event text equals the constant trigger a rebuild; any other frame
			// event is ignored.
			if (clip.frames[frameIndex].eventInfo.Equals(CHANGE_COLLIDER_TRIGGER_EVENT))
			{
				mAdvancedColliderBuilder.RefreshAdvancedColliders();
			}
		}

		#region Spawning
		
		private void PlayStartAnimation()
		{
			mSpriteAnimator.Play();
		}
		
		#endregion
		
		protected override void OnExplode(Vector3 contactPoint)
		{
			mSpriteAnimator.Play(BeholderAnimations.Dying.ToString());
			SoundController.PlayDeathSound(this);
		}
		
		protected override void OnKill(Vector3 contactPoint)
		{
			var explosion = ExplosionEffectGenerator.GetExplosion(ExplosionTypes.WeakExplosion, transform.parent);
			explosion.Run(new Vector3(contactPoint.x, contactPoint.y, contactPoint.z - 1));
			// The arcane effect comes from the pool and goes under the same parent, two units
			// lower on z at the contact point, one unit past the explosion.
			var arcaneEffect = PoolManager.Instance.PopWithoutPoolElement<ArcaneEffect>();
			arcaneEffect.transform.parent = transform.parent;
			arcaneEffect.Run(new Vector3(contactPoint.x, contactPoint.y, contactPoint.z - 2));
			SoundController.PlayArcaneExplosionSound();
		}

		protected override void OnTurn(NewToyWars.LinearMovementWay newWay)
		{
			// Passes true to the X flip only when the new way is ToMaximum.
			transform.Flip(Coordinate3D.X, newWay == peldador.NewToyWars.LinearMovementWay.ToMaximum);
		}

		#endregion
	}
}
