/*
 * Runs a flying enemy's tk2d sprite animations from its movement and explosion callbacks. Awake
 * hooks the animator's completion and frame-event callbacks, and hands the start of the default
 * clip to a RandomTimeActionMaker. A way change plays Turning; when that clip completes, Flying
 * plays and the sprite is flipped to match the new way. Frames carrying the collider event info
 * rebuild the advanced colliders. The first explosion plays Dying with feathers and a death sound,
 * and the later kill spawns a weak explosion.
 */
using peldador.NewToyWars;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Movements;
using peldador.Utils;
using peldador.Utils.Pause;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    using peldador.MedievalToyWars.Effects;
    using peldador.tk2d;

    [RequireComponent(typeof(RandomTimeActionMaker))]
    [RequireComponent(typeof(Tk2dAdvancedColliderBuilder))]
    [RequireComponent(typeof(tk2dSpriteAnimator))]
    public class Crow : FlyingCharacter
    {
        /// <summary>
        /// Frame event info compared in OnAnimationEventTriggered; a frame whose eventInfo equals
        /// it triggers a collider rebuild.
        /// </summary>
        private const string CHANGE_COLLIDER_TRRIGER_INFO = "CHANGE_COLLIDER";

        tk2dSpriteAnimator mSpriteAnimator;
        Tk2dAdvancedColliderBuilder mAdvancedColliderBuilder;

        protected override void Awake()
        {
            base.Awake();

            mSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
            // Plain assignment, not +=, so these replace any callback already set on the animator.
            mSpriteAnimator.AnimationCompleted = OnAnimationCompleted;
            mSpriteAnimator.AnimationEventTriggered = OnAnimationEventTriggered;

            RandomTimeActionMaker randomTimeActionMaker = GetComponent<RandomTimeActionMaker>();
            // Play() with no clip name starts the animator's default clip; the
            // RandomTimeActionMaker decides when.
            randomTimeActionMaker.DoActionDelegate = PlayStartAnimation;

            mAdvancedColliderBuilder = GetComponent<Tk2dAdvancedColliderBuilder>();
        }

        private void PlayStartAnimation()
        {
            mSpriteAnimator.Play();
        }

        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            // Only Turning leads on to another clip; the flip waits until Turning has finished, so
            // the old facing is kept while turning.
            if (clip.name == CrowAnimations.Turning.ToString())
            {
                mSpriteAnimator.Play(CrowAnimations.Flying.ToString());
                SetSpriteFlip();
            }
        }

        private void OnAnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameIndex)
        {
            // Rebuilding here keeps the advanced colliders in step with the frame that carries the
            // event.
            if (clip.frames[frameIndex].eventInfo.Equals(CHANGE_COLLIDER_TRRIGER_INFO))
                mAdvancedColliderBuilder.RefreshAdvancedColliders();
        }

        protected override void OnExplode(Vector3 contactPoint)
        {
			mSpriteAnimator.Play(CrowAnimations.Dying.ToString());
			// The flip is also applied when dying, so the falling body faces its current way.
			SetSpriteFlip();

            FeatherCrowEffect featherCrowEffect = PoolManager.Instance.PopWithoutPoolElement<FeatherCrowEffect>();
            featherCrowEffect.transform.parent = transform.parent;
            // The feathers sit at the contact point moved by -1 on z, the same offset OnKill uses
            // for the explosion.
            featherCrowEffect.Run(new Vector3(contactPoint.x, contactPoint.y, contactPoint.z - 1));

            SoundController.PlayDeathSound(this);
        }

        protected override void OnKill(Vector3 contactPoint)
        {
            // Called from the base Kill path just before the object is destroyed; the effect is
            // parented to this object's parent.
            ExplosionEffect explosionEffect = ExplosionEffectGenerator.GetExplosion(ExplosionTypes.WeakExplosion, transform.parent);
            explosionEffect.Run(new Vector3(contactPoint.x, contactPoint.y, contactPoint.z - 1));
        }

        protected override void OnTurn(LinearMovementWay newWay)
        {
            mSpriteAnimator.Play(CrowAnimations.Turning.ToString());
        }

        /// <summary>
        /// Only LimitedLineMovement has a current way; a vertical LinearMovement is never flipped,
        /// while any other LimitedLineMovement is flipped on X whenever its way is ToMaximum.
        /// </summary>
        private void SetSpriteFlip()
        {
            if (Movement is LimitedLineMovement)
            {
                LimitedLineMovement limitedLineMovement = (LimitedLineMovement)Movement;
                if (!(Movement is LinearMovement) || ((LinearMovement)Movement).Direction == LinearMovementDirection.Horizontal)
                    transform.Flip(Coordinate3D.X, limitedLineMovement.CurrentWay == LinearMovementWay.ToMaximum);
            }
        }
    }
}
