/*
 * Plays an explosion: a child particle system, a flash clip on a child sprite animator, and a
 * sound chosen by ExplosionType.
 */
using peldador.NewToyWars.Effects;
using UnityEngine;

namespace peldador.MedievalToyWars.Effects
{
    public class ExplosionEffect : BaseEffect
    {
        #region Privates

        private tk2dSpriteAnimator mSpriteAnimator;
        private ParticleSystem mParticleSystem;

        #endregion

        #region Get / Set

        /// <summary>
        /// Read when the effect runs, so it must be set beforehand to pick the right sound.
        /// </summary>
        public ExplosionTypes ExplosionType { get; set; }

        #endregion

        #region Mono overrides

        void Awake()
        {
            mSpriteAnimator = GetComponentInChildren<tk2dSpriteAnimator>();
            mParticleSystem = GetComponentInChildren<ParticleSystem>();
        }

        protected override void CustomizedRun()
        {
            mParticleSystem.Play();
            // The clip is looked up by the enum member's name.
            mSpriteAnimator.Play(FlashAnimations.Flash.ToString());

            SoundController.PlayExplosion(ExplosionType);
        }

        #endregion
    }
}
