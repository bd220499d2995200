/*
 * A pooled, clickable box that drops into the level and pays out diamonds when clicked. Show
 * places it above the target, registers it on the dynamic input layer and starts a chain of code
 * animations: the appear scale, then a falling bounce, then a looping float of the diamond, with a
 * tutorial hand while the tutorial flag is set. A click calls Reward, which credits
 * CurrencyManager, runs a currency effect toward the HUD counter and raises OnReward. When that
 * effect finishes, the exit scale plays, and its end removes the box. Pause state is forwarded to
 * each built animation.
 */
using System;
using peldador.NewToyWars.Destroyer;
using peldador.NewToyWars.Finance;
using peldador.Utils;
using peldador.Utils.Animations;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    using peldador.MedievalToyWars.Effects;
    using peldador.MedievalToyWars.InterfaceElements;
    using peldador.MedievalToyWars.Views;
    using peldador.NewToyWars.Levels;
    using peldador.Utils;
    using peldador.Utils.Animations;

    [PoolElementDescriptor("Prefabs/DiamondBox")]
    [DisallowMultipleComponent]
    public class DiamondBox : PausableBehaviour
    {
        public delegate void DiamondBoxHandler(DiamondBox diamondBox);
        /// <summary>
        /// Raised from Reward after the diamonds are added; the click handler unregisters itself,
        /// so it fires at most once per Show.
        /// </summary>
        public event DiamondBoxHandler OnReward;

        BaseObjectDestroyMethod mObjectDestroyMethod;
        ShinningDiamond mShinningDiamond;
        /// <summary>
        /// Captured once in Awake; the float animation moves between it and a point
        /// DIAMOND_BOX_DIAMOND_OFFSET above it.
        /// </summary>
        Vector3 mInitialDiamondPosition;
        GameobjectLocalPositionAnimation mDiamondFloatingAnimation;
        GameobjectRelativeScaleAnimation mBoxScaleAnimation;
        /// <summary>
        /// Rebuilt on every Show, because its keyframes depend on the target position; the other
        /// three animations are built once in Awake and reused.
        /// </summary>
        GameobjectLocalPositionAnimation mBoxFallingAnimation;
        GameobjectRelativeScaleAnimation mBoxExitAnimation;
        /// <summary>
        /// Non-null only while the reward effect runs; OnDestroy cancels it if it is still set.
        /// </summary>
        CurrencyRewardEffect mCurrencyRewardEffect;

        TutorialHand mTutorialHand;

        /// <summary>
        /// Set by Show and read by Reward, both for the credit and for the effect.
        /// </summary>
        float mQuantityToReward;
        
        private void Awake()
        {
            mObjectDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
            mShinningDiamond = GetComponentInChildren<ShinningDiamond>();
            mTutorialHand = GetComponentInChildren<TutorialHand>();
            // Kept hidden until the box has landed and the tutorial flag is set.
            mTutorialHand.gameObject.SetActive(false);

            mInitialDiamondPosition = mShinningDiamond.transform.localPosition;

            Vector3 initialDiamondPositionAbove = new Vector3(mInitialDiamondPosition.x,
                                                              mInitialDiamondPosition.y + GameConstants.DIAMOND_BOX_DIAMOND_OFFSET,
                                                              mInitialDiamondPosition.z);

            mBoxScaleAnimation = new GameobjectRelativeScaleAnimation(GameConstants.DIAMOND_BOX_APPEAR_ANIMATION_TIMES.GetTimes(),
                                                                      GameConstants.DIAMOND_BOX_APPEAR_ANIMATION_TIMES.GetScales(),
                                                                      GameConstants.DIAMOND_BOX_APPEAR_ANIMATION_TIMES.GetFirstScale());
            mBoxScaleAnimation.AnimationEnded += BoxScaleAnimationEnded;

            mBoxExitAnimation = new GameobjectRelativeScaleAnimation(GameConstants.DIAMOND_BOX_DISAPPEAR_ANIMATION_TIMES.GetTimes(),
                                                                     GameConstants.DIAMOND_BOX_DISAPPEAR_ANIMATION_TIMES.GetScales(),
                                                                     GameConstants.DIAMOND_BOX_DISAPPEAR_ANIMATION_TIMES.GetFirstScale());
            mBoxExitAnimation.AnimationEnded += BoxExitAnimationEnded;

            // Times 0.5 and 1 take the diamond from its start up by the offset and back down. It
            // is the only animation built with true as the last argument, and the only one with no
            // end handler.
            mDiamondFloatingAnimation = new GameobjectLocalPositionAnimation(new float[] { 0.5f, 1f },
                                                                             new ValueType[] { initialDiamondPositionAbove, mInitialDiamondPosition },
                                                                             mInitialDiamondPosition,
                                                                             true);
        }

        protected override void OnPauseStateChanged()
        {
            // Each null check covers an animation not yet built; mBoxFallingAnimation stays null
            // until the first Show.
            if (mBoxScaleAnimation != null) 
                if (IsPaused) CodeAnimationManager.Instance.PauseAnimation(mBoxScaleAnimation);
                else CodeAnimationManager.Instance.ResumeAnimation(mBoxScaleAnimation);

            if (mBoxFallingAnimation != null) 
                if (IsPaused) CodeAnimationManager.Instance.PauseAnimation(mBoxFallingAnimation);
                else CodeAnimationManager.Instance.ResumeAnimation(mBoxFallingAnimation);

            if (mBoxExitAnimation != null) 
                if (IsPaused) CodeAnimationManager.Instance.PauseAnimation(mBoxExitAnimation);
                else CodeAnimationManager.Instance.ResumeAnimation(mBoxExitAnimation);

            if (mDiamondFloatingAnimation != null) 
                if (IsPaused) CodeAnimationManager.Instance.PauseAnimation(mDiamondFloatingAnimation);
                else CodeAnimationManager.Instance.ResumeAnimation(mDiamondFloatingAnimation);
        }

        private void BoxExitAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
        {
            Remove();
        }

        private void BoxScaleAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
        {
            // Chains the appear scale into the drop; both run on this box's gameObject.
            CodeAnimationManager.Instance.ActivateAnimation(mBoxFallingAnimation, new object[] { gameObject }, false);
        }

        private void BoxFallingAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
        {
            // Landing starts the diamond float on the diamond's own object, so it moves inside the
            // box.
            CodeAnimationManager.Instance.ActivateAnimation(mDiamondFloatingAnimation, new object[] { mShinningDiamond.gameObject }, false);
            
            if (SaveManagerAdditions.NeedsToInstructDiamondBox()) 
            {
                mTutorialHand.gameObject.SetActive(true);
                mTutorialHand.SetIndicatingAnimation(GameConstants.TUTORIAL_HAND_STAYED_ALPHA_TIME, GameConstants.TUTORIAL_HAND_TRANSITION_ALPHA_TIME);
            }
        }

        /// <summary>
        /// Same null guards as for pause: removal can happen before Show has ever built the falling
        /// animation.
        /// </summary>
        private void CancelAnimations()
        {
            if (mBoxScaleAnimation != null)
                CodeAnimationManager.Instance.StopAndRemoveAnimation(mBoxScaleAnimation);

            if (mBoxFallingAnimation != null)
                CodeAnimationManager.Instance.StopAndRemoveAnimation(mBoxFallingAnimation);

            if (mBoxExitAnimation != null)
                CodeAnimationManager.Instance.StopAndRemoveAnimation(mBoxExitAnimation);

            if (mDiamondFloatingAnimation != null)
                CodeAnimationManager.Instance.StopAndRemoveAnimation(mDiamondFloatingAnimation);
        }

        private void Remove()
        {
            // Removal goes through the attached BaseObjectDestroyMethod; the animations are then
            // stopped and removed from the manager.
            mObjectDestroyMethod.Destroy();
            CancelAnimations();
        }

        private void Reward()
        {
            // Only the first collected box while the flag is set clears the hand, because the flag
            // is switched off here.
            if (SaveManagerAdditions.NeedsToInstructDiamondBox()) 
            {
                mTutorialHand.Recover();
                mTutorialHand.SetFadingOutAnimation(GameConstants.TUTORIAL_HAND_FADE_OUT_TIME);
                SaveManagerAdditions.SetNeedsToInstructDiamondBox(false);
            }

            // Hides the static diamond; the reward effect is built on that same diamond object.
            mShinningDiamond.renderer.enabled = false;

            string currencyName = TypeOfCurrencies.Diamonds.ToString();
			HudGameplayView hudGameplayView = FindObjectOfType<HudGameplayView>();
            // Needs a HudGameplayView in the scene; its DiamondsCurrencyCounter is where the
            // effect is aimed.
            mCurrencyRewardEffect = new CurrencyRewardEffect(mShinningDiamond.gameObject, currencyName, mQuantityToReward, hudGameplayView.DiamondsCurrencyCounter);
            mCurrencyRewardEffect.OnFinish += CurrencyRewardEffectOnFinish;
            // Prepare comes before the currency is added, and Run comes after it.
            mCurrencyRewardEffect.Prepare();
            CurrencyManager.Instance.AddValue(currencyName, mQuantityToReward);
            mCurrencyRewardEffect.Run();

            if (OnReward != null)
                OnReward(this);
        }

        private void CurrencyRewardEffectOnFinish(CurrencyRewardEffect effect)
        {
            // Unsubscribes and clears the field, so OnDestroy won't cancel an effect that has
            // already finished.
            effect.OnFinish -= CurrencyRewardEffectOnFinish;
            mCurrencyRewardEffect = null;

            // The exit scale starts only after the reward effect has finished; its end calls
            // Remove.
            CodeAnimationManager.Instance.ActivateAnimation(mBoxExitAnimation, new object[] { gameObject }, false);
        }

        /// <summary>
        /// Of the two callbacks passed to AddClickableObject, the first does nothing; the second
        /// rewards, unregisters the object and disables its input, so one Show pays out once.
        /// </summary>
        public void Show(DynamicInputReceivable dynamicLayer, Vector3 localPosition, float quantityToReward)
        {
            mShinningDiamond.renderer.enabled = true;
            dynamicLayer.AddClickableObject(gameObject, gameobject =>
            {
				// NO ACTION
            }, gameobject =>
            {
                Reward();
				dynamicLayer.RemoveClickableObject(gameobject);
				dynamicLayer.SetInputStateOnComponent(gameobject.name, false);
            });
			gameObject.SetVisibility(true);
			// Input state is keyed by the gameObject's name on the layer.
			dynamicLayer.SetInputStateOnComponent(gameObject.name, true);

            Vector3 localPositionAbove = new Vector3(localPosition.x,
                                                    localPosition.y + GameConstants.DIAMOND_BOX_Y_DROP_OFFSET,
                                                    localPosition.z);

            // Starts at localPositionAbove, lands on the target, bounces 0.067 up and settles: for
            // target (2, 1, 0) it goes to (2, 1, 0), (2, 1.067, 0), (2, 1, 0) at
            // DIAMOND_BOX_DROP_TIMES.
            mBoxFallingAnimation = new GameobjectLocalPositionAnimation(GameConstants.DIAMOND_BOX_DROP_TIMES,
                                                                        new ValueType[]
                                                                        {
                                                                            localPosition,
                                                                            new Vector3(localPosition.x, localPosition.y + 0.067f, localPosition.z),
                                                                            localPosition
                                                                        },
                                                                        localPositionAbove,
                                                                         false);
            // A new falling animation is built on each Show, so this handler is attached once per
            // instance.
            mBoxFallingAnimation.AnimationEnded += BoxFallingAnimationEnded;

            // The box appears at the drop height and scales in there before the fall starts.
            transform.localPosition = localPositionAbove;
            // Resets the scale a pooled instance may keep from its last exit animation.
            transform.localScale = Vector3.one;
            mQuantityToReward = quantityToReward;

            CodeAnimationManager.Instance.ActivateAnimation(mBoxScaleAnimation, new object[] { gameObject }, false);
        }

        private void OnDestroy()
        {
            // Stops an unfinished reward effect when the box goes away mid-flight.
            if (mCurrencyRewardEffect != null)
            {
                mCurrencyRewardEffect.Cancel();
                mCurrencyRewardEffect = null;
            }

            CancelAnimations();
        }
    }
}
