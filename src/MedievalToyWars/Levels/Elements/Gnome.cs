/*
 * Runs a bonus gnome that may appear in a level, shows itself after a delay, warns, and then runs
 * off and destroys itself unless it is exploded first. Awake asks GnomeAppearanceManager whether
 * it may appear and destroys the object if not. Start plays an entry effect and schedules
 * ShowSprite, which schedules AdviseEscape; Prerun_Single's completion schedules BeginEscaping,
 * and the Run clip's completion destroys it. The three scheduled steps follow pause state and are
 * removed on explode or destroy. Exploding drops a DiamondBox, sets a kill cooldown and logs
 * analytics; OnDestroy logs whatever outcome is left.
 */
using System;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Effects;
using peldador.NewToyWars.Destroyer;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.Utils;
using peldador.Utils.Pause;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    [RequireComponent(typeof(RandomTimeActionMaker))]
    [RequireComponent(typeof(tk2dSpriteAnimator))]
    public class Gnome : StaticCharacter
    {
        tk2dSpriteAnimator mAnimator;
        ParticleSystem mParticleSystem;
        Vector2 mInitialLocalPosition;
        PausableBehaviour mPausableBehaviour;
        DiamondBox mDiamondBox;
        DestroyWhenFall mDestroyWhenFall;
        /// <summary>
        /// Set by the DiamondBox reward; it decides whether OnDestroy still logs a kill without
        /// diamonds.
        /// </summary>
        bool mGotDiamonds;
        /// <summary>
        /// False when CheckAppearance refused the gnome; such a gnome logs nothing on destroy.
        /// </summary>
        bool mAppeared;
		/// <summary>
		/// Set in OnExplode; it makes OnDestroy treat the gnome as killed rather than escaped.
		/// </summary>
		bool mWasKilled;

        protected override void Awake()
        {
            base.Awake();

            mAnimator = GetComponent<tk2dSpriteAnimator>();
            mAnimator.AnimationCompleted = OnAnimationCompleted;

            RandomTimeActionMaker randomTimeActionMaker = GetComponent<RandomTimeActionMaker>();
            randomTimeActionMaker.DoActionDelegate = PlayStartAnimation;

            mParticleSystem = GetComponentInChildren<ParticleSystem>();
            mParticleSystem.gameObject.SetActive(false);

            // The sprite stays hidden until ShowSprite runs.
            mAnimator.Sprite.renderer.enabled = false;
            // Stored as a Vector2, so only x and y are kept; the box's z comes from the current
            // position instead.
            mInitialLocalPosition = transform.localPosition;

            PausableBehaviour pausableBehaviour = GetComponent<PausableBehaviour>();
            // Pause of the PausableBehaviour on this object is forwarded to each scheduled
            // callback.
            pausableBehaviour.PauseStateChanged += OnPauseStateChanged;

            mDestroyWhenFall = GetComponent<DestroyWhenFall>();

			mWasKilled = false;
            mGotDiamonds = false;

            CheckAppearance();
        }

        private void OnPauseStateChanged(PausableBehaviour pausableBehaviour)
        {
            GameTimeScheduler.SetPause(ShowSprite, pausableBehaviour.IsPaused);
            GameTimeScheduler.SetPause(AdviseEscape, pausableBehaviour.IsPaused);
            GameTimeScheduler.SetPause(BeginEscaping, pausableBehaviour.IsPaused);
        }

        private void Start()
        {
            // The entry effect sits at the top of the sprite's untrimmed bounds (y plus
            // extents.y), moved back on z by GNOME_COME_IN_EFFECT_Z_OFFSET.
            Vector3 spawnEffectPosition = new Vector3(transform.position.x,
                                                      transform.position.y + mAnimator.Sprite.CurrentSprite.GetUntrimmedBounds().extents.y,
                                                      transform.position.z - GameConstants.GNOME_COME_IN_EFFECT_Z_OFFSET);
            GnomeComeInEffect gnomeComeInEffect = PoolManager.Instance.PopWithoutPoolElement<GnomeComeInEffect>();
            gnomeComeInEffect.Run(spawnEffectPosition);

            SoundController.PlayGnomeIn();

            GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, ShowSprite, 1, GameConstants.GNOME_TIME_TO_SHOW_SPRITE);
        }

        private void ShowSprite()
        {
            mAnimator.Sprite.renderer.enabled = true;

            GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, AdviseEscape, 1, GameConstants.GNOME_TIME_TO_ADVISE_ESCAPE);
        }

        private void PlayStartAnimation()
        {
            mAnimator.Play(GnomeAnimations.Idle.ToString());
        }
        
        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            // Prerun_Single hands over to the looping pre-run and starts the escape countdown; Run
            // completing means the gnome got away.
            if (clip.name.Equals(GnomeAnimations.Prerun_Single.ToString()))
            {
                animator.Play(GnomeAnimations.Prerun_Loop.ToString());
                GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, BeginEscaping, 1, GameConstants.GNOME_TIME_TO_ESCAPE_AFTER_ADVISE);
            }
            else if (clip.name.Equals(GnomeAnimations.Run.ToString()))
                Disappear();
        }

        private void CheckAppearance()
        {
            mAppeared = GnomeAppearanceManager.CanAppear();
            if (!mAppeared)
                Disappear();
        }

        private void AdviseEscape()
        {
            SoundController.PlayGnomeTransition();
            mAnimator.Play(GnomeAnimations.Prerun_Single.ToString());
        }

        private void BeginEscaping()
        {
            SoundController.PlayGnomeOut();
            mAnimator.Play(GnomeAnimations.Run.ToString());
        }

        private void Disappear()
        {
            Destroy(gameObject);
        }

        protected override void OnExplode(Vector3 point, float radius)
        {
            // Schedules are dropped first, so a hit gnome never shows, warns or escapes
            // afterwards.
            RemoveSchedules();
            mDiamondBox = PoolManager.Instance.PopWithoutPoolElement<DiamondBox>();
            mDiamondBox.OnReward += DiamondBoxOnReward;
            // The box lands at the gnome's starting x and y, with z reduced by
            // GNOME_DIAMOND_BOX_Z_OFFSET, and pays GNOME_NUMBER_OF_DIAMONDS_PER_KILL.
            mDiamondBox.Show(Views.GameplayView.DynamicLayer,
                             new Vector3(mInitialLocalPosition.x, mInitialLocalPosition.y, transform.position.z - GameConstants.GNOME_DIAMOND_BOX_Z_OFFSET), GameConstants.GNOME_NUMBER_OF_DIAMONDS_PER_KILL);

            base.OnExplode(point, radius);

            mAnimator.Play(GnomeAnimations.Dead.ToString());
            // The particles are moved to the parent before playing, so they are not children of
            // this gnome when it is destroyed.
            mParticleSystem.transform.parent = transform.parent;
            mParticleSystem.gameObject.SetActive(true);
            mParticleSystem.Play();

            GnomeAppearanceManager.SetOnKillCooldown();

            SoundController.PlayDeathSound(this);

            // Switches off the DestroyWhenFall component after the kill.
            mDestroyWhenFall.enabled = false;

			mWasKilled = true;

            // SpawnedGnome(true) is logged at once; KilledGnome follows, either from the reward
            // (true) or from OnDestroy (false).
            BroadcastGnomeSpawnEvent(true);
            ValuesAccountant.IncrementTotalGnomesEverKilled(1);
        }

        private void DiamondBoxOnReward(DiamondBox diamondBox)
        {
            mGotDiamonds = true;
            BroadcastKilledGnomeEvent(true);
        }

        private void BroadcastGnomeSpawnEvent(bool killed)
        {
            AnalyticsController.LogEventWithParameters(new SpawnedGnome(killed));
        }

        private void BroadcastKilledGnomeEvent(bool collectedDiamonds)
        {
            AnalyticsController.LogEventWithParameters(new KilledGnome(collectedDiamonds));
        }

        private void RemoveSchedules()
        {
            GameTimeScheduler.RemoveAll(ShowSprite);
            GameTimeScheduler.RemoveAll(AdviseEscape);
            GameTimeScheduler.RemoveAll(BeginEscaping);
        }

        private void OnDestroy()
        {
            RemoveSchedules();

            // Not appeared: nothing. Appeared but escaped: SpawnedGnome(false). Killed without
            // collecting: KilledGnome(false). Killed and collected: already logged by the reward.
            if (mAppeared)
            {
				if (mWasKilled)
				{
                    // Unsubscribes so the box, which outlives the gnome, no longer calls into it.
                    mDiamondBox.OnReward -= DiamondBoxOnReward;
					if (!mGotDiamonds)
						BroadcastKilledGnomeEvent(false);
				}
				else
	                BroadcastGnomeSpawnEvent(false);
			}
        }
    }
}
