/*
 * Drives a map mine's visuals and clicks from its CurrencyGenerator. The mine stays hidden until
 * it is unlocked. While it produces, it shows particles and a countdown balloon. Once currency can
 * be collected, it shows diamonds, a map indicator and an optional tutorial hand. Awake subscribes
 * to the generator's events, and those events switch between the modes and schedule a local
 * notification. Unlocking goes through PlayMapElementAnimation: it focuses the map, opens the
 * unlock view, then plays the Showing clip, and the end of that clip reveals the particles and
 * balloon and loads the generator. OnClick collects the currency, and OnDestroy undoes the
 * subscriptions and logs whether a ready mine was left uncollected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using UnityEngine;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars;
using peldador.NewToyWars.Map;
using peldador.MedievalToyWars.Effects;
using peldador.MedievalToyWars.Views;
using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Views;
using peldador.NotificationServices;
using peldador.tk2d;
using peldador.tk2d.Animations;
using peldador.Utils;
using peldador.Utils.LayerSystem;

namespace peldador.MedievalToyWars.Map
{
    /// <summary>
    /// CurrencyGenerator must sit on the same object because Awake fetches it with GetComponent and
    /// uses it without a null check.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(CurrencyGenerator))]
    public class Mine : MapElementShortcut
    {
        #region Fields

        /// <summary>
        /// Hang-up action handed in by PlayMapElementAnimation. It is invoked when the
        /// DiamondAvailable clip completes, then cleared so later completions do not call it again.
        /// </summary>
        private Action mDropHangUpAction;
        private CurrencyGenerator mCurrencyGenerator;
        private tk2dSpriteAnimator mAnimator;
        private Tk2dSpriteScaleAnimation mScaleAnimation;
        private MineBalloon mBalloon;
        private ParticleSystem mParticleSystem;
        private CurrencyRewardEffect mCurrencyRewardEffect;
        private PoolableTutorialHand mHand;
        private MapIndicator mMapIndicator;
        /// <summary>
        /// Set once this instance has run the unlock flow. The first collection clears it, so
        /// UnlockedAMine is logged once with true. OnDestroy logs it with false if the mine is
        /// still ready and uncollected.
        /// </summary>
        private bool mWasUnlocked;
        private static readonly string[] MINE_LOCAL_NOTIFICATION_TEXTS = new string[] { "MINE_LOCAL_NOTIFICATION_1", "MINE_LOCAL_NOTIFICATION_2" };

        #endregion

        #region Behaviours

        private void Awake()
        {
            mCurrencyGenerator = GetComponent<CurrencyGenerator>();
            mCurrencyGenerator.OnCurrencyProductionStateChanged += OnCurrencyProductionStateChanged;
            mCurrencyGenerator.OnCurrencyProductionScheduled += OnCurrencyProductionScheduled;

            mAnimator = GetComponentInChildren<tk2dSpriteAnimator>();
            // Assigned with = rather than +=, so this replaces any completion callback already on
            // the animator.
            mAnimator.AnimationCompleted = OnAnimationCompleted;
            mAnimator.Play(MineAnimations.Undiscovered.ToString());

            mParticleSystem = GetComponentInChildren<ParticleSystem>();
            mBalloon = GetComponentInChildren<MineBalloon>();

            // Built once here and reused on every collection in OnClick.
            mScaleAnimation = new Tk2dSpriteScaleAnimation(GameConstants.TIME_AND_SCALE_FOR_MINE_SCALE_ANIMATION.GetTimes(),
                                                           GameConstants.TIME_AND_SCALE_FOR_MINE_SCALE_ANIMATION.GetScales(),
                                                           GameConstants.TIME_AND_SCALE_FOR_MINE_SCALE_ANIMATION.GetFirstScale(),
                                                           false);

            // Particles and balloon stay hidden until the Showing clip completes or
            // OnSetStaticSprite makes them visible.
            SetVisibilityOfAllElements(false);
        }

        #endregion

        #region MapElementShortcut Methods

        /// <summary>
        /// Hides particles and balloon before the unlock animation so they appear only when the
        /// Showing clip ends.
        /// </summary>
        public override void PrepareForPlayingMapElementAnimation(string animationType)
        {
            SetVisibilityOfAllElements(false);
        }

        #endregion

        #region Methods

        private void SetVisibilityOfAllElements(bool isVisible)
        {
            // Only the particle renderer is toggled here; emission is switched separately by the
            // production-state handler.
            mParticleSystem.renderer.enabled = isVisible;
            mBalloon.gameObject.SetActive(isVisible);
        }

        /// <summary>
        /// Runs whenever the generator's production state changes. The ready branch shows diamonds,
        /// stops the countdown and starts the indicator. The other branch plays the idle clip,
        /// emits particles and starts the countdown.
        /// </summary>
        private void OnCurrencyProductionStateChanged(CurrencyGenerator currencyGenerator)
        {
            if (currencyGenerator.CanProduceCurrency)
            {
                mAnimator.Play(MineAnimations.DiamondAvailable.ToString());
                mParticleSystem.enableEmission = false;
                GameTimeScheduler.RemoveAll(UpdateTimer);

                mBalloon.SetDiamondsMode();

                // The hand appears only while the saved flag asks for mine instruction. OnClick
                // clears the flag and fades the hand, and OnHandAnimationEnded then removes it.
                if (SaveManagerAdditions.NeedsToInstructMine())
                {
                    mHand = PoolManager.Instance.PopWithoutPoolElement<PoolableTutorialHand>();
                    mHand.OnHandAnimationEnded += OnHandAnimationEnded;
                    mHand.transform.parent = transform;
                    mHand.transform.localPosition = GameConstants.MINE_HAND_OFFSET;
                    mHand.SetIndicatingAnimation(GameConstants.TUTORIAL_HAND_STAYED_ALPHA_TIME, GameConstants.TUTORIAL_HAND_TRANSITION_ALPHA_TIME);
                }

                // A new indicator is created each time the mine turns ready; the else branch and
                // OnDestroy stop its tracking.
                mMapIndicator = MapIndicatorManager.CreateMapIndicator();
                mMapIndicator.BeginTrack(mAnimator.renderer, MapIndicatorType.Diamonds);
            }
            else
            {
                mAnimator.Play(MineAnimations.Idle.ToString());
                mParticleSystem.enableEmission = true;

                // Value throws if the generator reports no remaining seconds, so this branch
                // relies on the countdown being known whenever currency cannot be produced.
                var timeSpan = RemainingTimeToTimeSpan().Value;
                mBalloon.SetTimerMode(timeSpan);
                // Registers UpdateTimer with a 1f interval; the ready branch and OnDestroy remove
                // it with RemoveAll.
                GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, UpdateTimer, 1f);

                if (mMapIndicator != null)
                {
                    mMapIndicator.StopTrack();
                    mMapIndicator = null;
                }
            }
        }

        /// <summary>
        /// Reacts only to this mine's own hand finishing its fade-out, then detaches the handler
        /// and removes the hand; any other hand animation is ignored.
        /// </summary>
        private void OnHandAnimationEnded(TutorialHand tutorialHand)
        {
            if (tutorialHand.Equals(mHand) && 
                tutorialHand.CurrentHandAnimation == TutorialHandAnimation.FadingOut)
            {
                mHand.OnHandAnimationEnded -= OnHandAnimationEnded;
                mHand.Remove();
            }
        }

        private void OnCurrencyProductionScheduled(CurrencyGenerator currencyGenerator)
        {
            // Push permission is requested at most once per mine identification, as recorded in
            // the save data.
            if (!SaveManagerAdditions.AlreadyAskedForPushPermissions(this.Identification))
            {
                NotificationsCentral.AskForPermissions();
                SaveManagerAdditions.SetAlreadyAskedForPushPermissions(this.Identification, true);
            }

            int randomTextIndex = UnityEngine.Random.Range(0, MINE_LOCAL_NOTIFICATION_TEXTS.Length);
            string localizationKey = "MINE_LOCAL_NOTIFICATION_ANDROID";

            // The notification fires after the generation time. For example, with
            // MinutesToGenerate of 90 it fires 90 minutes after the current local time.
            var parameters = new LocalNotificationPayload
            {
                alertTitle = GameConstants.APP_NAME,
                alertBody = LocalizationManager.GetText("KING", localizationKey),
                fireDate = System.DateTime.Now.AddMinutes(currencyGenerator.MinutesToGenerate),
                iconPath = GameConstants.MINE_LOCAL_NOTIFICATION_ICON,
                largeIconPath = GameConstants.MINE_LOCAL_NOTIFICATION_LARGE_ICON,
                userInfo = new Hashtable()
            };

            NotificationsCentral.ScheduleLocalNotification(parameters);
        }

        /// <summary>
        /// Converts the generator's remaining seconds to a TimeSpan, and the int cast drops the
        /// fraction: 125.7 gives 00:02:05. Returns null when the generator has no remaining time.
        /// </summary>
        private TimeSpan? RemainingTimeToTimeSpan()
        {
            float? remainingSeconds = mCurrencyGenerator.RemainingSecondsToOpen;
            if (remainingSeconds.HasValue)
            {
                return new TimeSpan(days: 0, hours: 0, minutes: 0, seconds: (int)remainingSeconds.Value);
            }
            return null;
        }

        /// <summary>
        /// On resume the balloon is refreshed at once rather than at the next scheduled tick, since
        /// time passed while the app was paused.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if (!paused)
            {
                UpdateTimer();
            }
        }

        /// <summary>
        /// Scheduled tick; leaves the balloon unchanged when no remaining time is known.
        /// </summary>
        private void UpdateTimer()
        {
            TimeSpan? remainingTime = RemainingTimeToTimeSpan();
            if(remainingTime.HasValue)
                mBalloon.SetTime(remainingTime.Value);
        }

        /// <summary>
        /// The end of Showing finishes the reveal: particles are cleared with emission off, the
        /// renderer and balloon are shown, and the generator is loaded. The end of DiamondAvailable
        /// hands over to the Shinning clip and releases the stored hang-up action.
        /// </summary>
        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            string clipName = clip.name;
            if (clipName.Equals(MineAnimations.Showing.ToString()))
            {
                mParticleSystem.Clear();
                mParticleSystem.enableEmission = false;
                mParticleSystem.renderer.enabled = true;
                mBalloon.gameObject.SetActive(true);
                mCurrencyGenerator.Load();
            }
            else if (clipName.Equals(MineAnimations.DiamondAvailable.ToString()))
            {
                mAnimator.Play(MineAnimations.Shinning.ToString());
                if (mDropHangUpAction != null)
                {
                    mDropHangUpAction();
                    mDropHangUpAction = null;
                }
            }
        }

        protected override void OnVisibilityChanged(bool isVisible)
        {
            
        }

        /// <summary>
        /// Shows or hides the same elements as the Showing completion and, when visible, loads the
        /// generator without playing the reveal.
        /// </summary>
        protected override void OnSetStaticSprite(bool isVisible)
        {
            SetVisibilityOfAllElements(isVisible);
            if (isVisible)
            {
                mCurrencyGenerator.Load();
            }
        }

        #endregion

        #region MapElementShortcut Methods

        /// <summary>
        /// Stores the hang-up, focuses the camera on the mine over 0.8 and then opens
        /// MineUnlockView, whose datapack callback plays the Showing clip. Returns true right away
        /// and sets mWasUnlocked before the focus finishes, so the caller must wait on the hang-up
        /// rather than on the return.
        /// </summary>
        public override bool PlayMapElementAnimation(string animationType, Action dropHangUpAction, int remainingNumberOfActions)
        {
            mDropHangUpAction = dropHangUpAction;
            Map.FocusWithVelocity(transform.position, 0.8f, () =>
            {
                // The generated amount is rounded for the view, so 12.4 becomes 12.
                var datapack = new MineUnlockDatapack(Mathf.RoundToInt(mCurrencyGenerator.AmountToGenerate), mCurrencyGenerator.MinutesToGenerate, Identification, delegate
                {
                    string correctedAnimation = this.GetCorrectAnimationName(animationType);
                    mAnimator.Play(correctedAnimation);
                });

                var view = ViewLoader.Instance.LoadView(ViewsNames.MineUnlockView);
                LayerManager.Instance.AddLayerOnTop(view, true, datapack, false, false);
            });

            mWasUnlocked = true;
            return true;
        }

        /// <summary>
        /// Reports the length of the clip that PlayMapElementAnimation will end up playing.
        /// </summary>
        public override float GetMapElementPlayTime(string animationType)
        {
            string correctedAnimation = this.GetCorrectAnimationName(animationType);
            return mAnimator.GetClipByName(correctedAnimation).GetTotalTime();
        }

        /// <summary>
        /// Every animation type maps to the Showing clip.
        /// </summary>
        private string GetCorrectAnimationName(string animationType)
        {
            return MineAnimations.Showing.ToString();
        }

        /// <summary>
        /// Only a ready mine collects; otherwise only a fail click sound plays.
        /// </summary>
        public override void OnClick()
        {
            if (mCurrencyGenerator.CanProduceCurrency)
            {
                if (SaveManagerAdditions.NeedsToInstructMine())
                {
                    SaveManagerAdditions.SetNeedsToInstructMine(false);
                    mHand.SetFadingOutAnimation(GameConstants.TUTORIAL_HAND_FADE_OUT_TIME);
                }

                GuiMapView guiMapView = FindObjectOfType<GuiMapView>();
                mCurrencyRewardEffect = new CurrencyRewardEffect(gameObject, mCurrencyGenerator.CurrencyToGenerate.ToString(),
                                                                 mCurrencyGenerator.AmountToGenerate,
                                                                 guiMapView.DiamondsCurrencyCounter);
                mCurrencyRewardEffect.OnFinish += DiamondRewardEffectOnFinish;
                // The effect is prepared before ProduceCurrency and run after it, with the scale
                // pulse started alongside.
                mCurrencyRewardEffect.Prepare();

                // Read before ProduceCurrency so the elapsed hours are measured from the date as
                // it stood before collecting.
                var timeUnlocked = mCurrencyGenerator.UnlockedDate;
                mCurrencyGenerator.ProduceCurrency();

                mCurrencyRewardEffect.Run();
                CodeAnimationManager.Instance.ActivateAnimation(mScaleAnimation, new object[] { mAnimator.Sprite }, false);

                this.BroadcastWentToTheMapWithMineReady(collectedItsDiamonds: true);
                if (mWasUnlocked)
                {
                    mWasUnlocked = false;
                    this.BroadcastUnlockedMineEvent(collectedItsDiamonds: true);
                }

                var wentByTime = DateTime.Now.Subtract(timeUnlocked.Value);
                // Elapsed time is rounded down to whole hours, so 2 hours 59 minutes gives 2.
                int howManyPhysicalHours = (int)Math.Floor(wentByTime.TotalHours);
                AnalyticsController.LogEventWithParameters(new CollectedDiamondsOnMine(this.Identification, howManyPhysicalHours));

                ValuesAccountant.IncrementTotalMinesEverTouched(1);
            }
            else
            {
                SoundController.PlayClickFailSound();
            }
        }

        /// <summary>
        /// Detaches and clears the reference so OnDestroy does not cancel an effect that has
        /// already finished.
        /// </summary>
        private void DiamondRewardEffectOnFinish(CurrencyRewardEffect effect)
        {
            effect.OnFinish -= DiamondRewardEffectOnFinish;
            mCurrencyRewardEffect = null;
        }

        private void BroadcastUnlockedMineEvent(bool collectedItsDiamonds)
        {
            AnalyticsController.LogEventWithParameters(new UnlockedAMine(collectedItsDiamonds));
        }

        private void BroadcastWentToTheMapWithMineReady(bool collectedItsDiamonds)
        {
            AnalyticsController.LogEventWithParameters(new WentToTheMapWithMineReady(collectedItsDiamonds));
        }

        /// <summary>
        /// Stops the countdown, cancels a running reward effect, detaches from the generator and
        /// stops the indicator. A mine still ready at this point is logged as not collected.
        /// </summary>
        private void OnDestroy()
        {
            GameTimeScheduler.RemoveAll(UpdateTimer);

            if (mCurrencyRewardEffect != null)
            {
                mCurrencyRewardEffect.Cancel();
                mCurrencyRewardEffect = null;
            }

            mCurrencyGenerator.OnCurrencyProductionStateChanged -= OnCurrencyProductionStateChanged;
            mCurrencyGenerator.OnCurrencyProductionScheduled -= OnCurrencyProductionScheduled;

            if (mMapIndicator != null)
            {
                mMapIndicator.StopTrack();
            }

            if (mCurrencyGenerator.CanProduceCurrency)
            {
                BroadcastWentToTheMapWithMineReady(collectedItsDiamonds: false);
                if (mWasUnlocked)
                {
                    BroadcastUnlockedMineEvent(collectedItsDiamonds: false);
                }
            }
        }

        #endregion
    }
}
