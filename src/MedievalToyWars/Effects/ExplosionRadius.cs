/*
 * Shows a growing, fading circle sized to an explosion radius and destroys itself once both of its
 * animations are done. All instances share one reference size, measured by the first instance to
 * wake. Show turns the radius into a scale against that size, starts a scale animation on the
 * object and a keyframed alpha animation on all child sprites. Each end handler sets its flag and
 * calls EvaluateRemoval, and OnDestroy stops any animation still registered.
 */
using System;
using peldador.MedievalToyWars.Levels;
using peldador.NewToyWars.Destroyer;
using peldador.tk2d.Animations;
using peldador.Utils;
using peldador.Utils.Animations;
using UnityEngine;

namespace peldador.MedievalToyWars.Effects
{
    [PoolElementDescriptor("Prefabs/Effects/ExplosionRadius", 3)]
    public class ExplosionRadius: MonoBehaviour
    {
        #region Privates

        private BaseObjectDestroyMethod mDestroyMethod;

        private float _mRadius;

        private GameobjectRelativeScaleAnimation mScaleAnimation;
        private Tk2dSpriteAlphaAnimation mAlphaAnimation;

        /// <summary>
        /// Static, so the size measured by the first instance's Awake serves every later instance;
        /// OriginalSize throws if it is read before any Awake has run.
        /// </summary>
        private static Vector2? sOriginalSize;

        private tk2dBaseSprite[] mSprites;

        private bool mIsScaleAnimationFinished;
        private bool mIsAlphaAnimationFinished;

        #endregion

        #region Get / Set

        private static Vector2 OriginalSize
        {
            get { return sOriginalSize.Value; }
        }

        #endregion

        #region Mono overrides

        // Use this for initialization
        void Awake()
        {
            mDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
            mSprites = GetComponentsInChildren<tk2dBaseSprite>();

            // Measured once, before Show has changed any scale on this instance.
            if (!sOriginalSize.HasValue)
            {
                sOriginalSize = (Vector2)gameObject.GetSize();
            }
        }

        #endregion

        #region Publics

        public void Show(float radius)
        {
            Vector2 originalScale = GetScale(radius);
            // A radius of 3 against a reference size of 2 by 2 gives a scale of 3 on each axis;
            // the final scale adds the increment percentage of that scale.
            Vector2 finalScale = originalScale + originalScale*GameConstants.EXPLOSION_RADIUS_SIZE_INCREMENT_PERCENTAGE;

            // Despite its name this is the starting scale, the starting-size percentage of the
            // final scale; z stays 1 throughout.
            Vector2 originalCenter = finalScale*GameConstants.EXPLOSION_RADIUS_STARTING_SIZE_PERCENTAGE;
            mScaleAnimation = new GameobjectRelativeScaleAnimation(Providers.SingleTime(GameConstants.EXPLOSION_RADIUS_SCALE_TIME), Providers.Single(new Vector3(finalScale.x, finalScale.y, 1)), Providers.Single(new Vector3(originalCenter.x, originalCenter.y, 1)), false);
            mScaleAnimation.AnimationEnded += ScaleAnimationEnded;

            mAlphaAnimation = new Tk2dSpriteAlphaAnimation(GameConstants.EXPLOSION_RADIUS_FADE_OUT_ANIMATION_TIMES.GetTimes(), GameConstants.EXPLOSION_RADIUS_FADE_OUT_ANIMATION_TIMES.GetValues(), GameConstants.EXPLOSION_RADIUS_FADE_OUT_ANIMATION_TIMES.GetFirstValue(), false);
            mAlphaAnimation.AnimationEnded += AlphaAnimationEnded;

            // Reset so a reused object waits for both new animations before it destroys itself.
            mIsScaleAnimationFinished = mIsAlphaAnimationFinished = false;

            CodeAnimationManager.Instance.ActivateAnimation(mScaleAnimation, gameObject);
            CodeAnimationManager.Instance.ActivateAnimation(mAlphaAnimation, mSprites);
        }

        #endregion

        #region Privates

        private void AlphaAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
        {
            mIsAlphaAnimationFinished = true;

            EvaluateRemoval();
        }

        private void ScaleAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
        {
            mIsScaleAnimationFinished = true;

            EvaluateRemoval();
        }

        private void EvaluateRemoval()
        {
            // Destroys only after the later of the two animations ends.
            if (mIsScaleAnimationFinished && mIsAlphaAnimationFinished)
            {
                mDestroyMethod.Destroy();
            }
        }

        private Vector2 GetScale(float radius)
        {
            float scaleX = (radius*2)/OriginalSize.x;
            float scaleY = (radius*2)/OriginalSize.y;

            return new Vector2(scaleX, scaleY);
        }

        void OnDestroy()
        {
            // Stops animations still held by the manager if the object goes away early.
            if (mScaleAnimation != null)
            {
                CodeAnimationManager.Instance.StopAndRemoveAnimation(mScaleAnimation);
            }
            if (mAlphaAnimation != null)
            {
                CodeAnimationManager.Instance.StopAndRemoveAnimation(mAlphaAnimation);
            }
        }

        #endregion
    }
}
