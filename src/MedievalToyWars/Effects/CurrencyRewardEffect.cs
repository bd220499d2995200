/*
 * Plays the reward for a currency gain: a floating amount label over the parent, then gems that
 * fly to the currency counter, each arrival raising the shown value by one step. Prepare must run
 * first: it pauses the counter's automatic updates, records the starting value and chooses between
 * a fixed gem count or one gem per unit. Run records the target value and schedules the spawns,
 * and each arrival counts toward the total that CheckEndOfClickFeedback waits for before it
 * restores updates and raises OnFinish. Cancel stops the spawns and removes gems still in flight.
 */
using System.Collections.Generic;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Finance;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Effects
{
    public class CurrencyRewardEffect
    {
        #region Delegates

        public delegate void DiamondRewardEffectHandler(CurrencyRewardEffect effect);

        #endregion

        #region Events

        public event DiamondRewardEffectHandler OnFinish;

        #endregion

        #region Privates

        private List<DiamondEffect> mRunningDiamondEffects = new List<DiamondEffect>();

        private bool mIsPlayingFixedNumberOfDiamonds;

        private GameObject mParent;
        private float mAmount;
        private float mYOffset;

        private float mActualCurrencyValue;
        /// <summary>
        /// Upper bound for the shown value, read in Run; if the currency is credited between
        /// Prepare and Run, the counter climbs from the old value to the new one.
        /// </summary>
        private float mIncrementedCurrencyValue;
        private float mCurrencyIncrement;

        private int mNumberOfDiamondsArrived;

        private Camera mCamera;
        private Camera mCurrencyCounterCamera;

        private CurrencyCounter mCurrencyCounter;

        private string mCurrency;

        #endregion

        #region Constructors

        public CurrencyRewardEffect(GameObject parent, string currency, float amount, CurrencyCounter currencyCounter)
        {
            mParent = parent;
            mAmount = amount;
            mCamera = parent.GetParentCamera(false);
            mCurrencyCounter = currencyCounter;
            mCurrencyCounterCamera = mCurrencyCounter.gameObject.GetParentCamera(false);

            mCurrency = currency;
        }

        #endregion

        #region Publics

        public void Prepare()
        {
            // Turned back on only when the last gem arrives.
            mCurrencyCounter.UpdateAutomatically = false;
            mActualCurrencyValue = CurrencyManager.Instance.GetValue(mCurrency);
            // SpawnDiamondsToHUD adds this vertical gap between the two cameras to the parent's y
            // when it places each gem.
            mYOffset = mCurrencyCounterCamera.transform.position.y - mCamera.transform.position.y;

            // With a spawn count of 20, an amount of 100 gives an increment of 5 and 20 gems; an
            // amount of 8 gives 0.4, so the increment becomes 1 and Run spawns 8 gems.
            mCurrencyIncrement = mAmount / GameConstants.NUMBER_OF_DIAMONDS_TO_SPAWN;

            mIsPlayingFixedNumberOfDiamonds = mCurrencyIncrement >= 1;

            if (!mIsPlayingFixedNumberOfDiamonds)
            {
                mCurrencyIncrement = 1;
            }

            mNumberOfDiamondsArrived = 0;
        }

        public void Run()
        {
            mIncrementedCurrencyValue = CurrencyManager.Instance.GetValue(mCurrency);

            DiamondQuantityEffect diamondQuantityEffect = PoolManager.Instance.PopWithoutPoolElement<DiamondQuantityEffect>();

            diamondQuantityEffect.OnExit += OnDiamondQuantityExit;

            diamondQuantityEffect.transform.parent = mParent.transform;
            diamondQuantityEffect.transform.localPosition = new Vector3(0, 0, GameConstants.DIAMOND_QUANTITY_EFFECT_Z_POSITION_OFFSET);

            diamondQuantityEffect.SetDiamondQuantity(mAmount);
            diamondQuantityEffect.Animate(GameConstants.DIAMOND_QUANTITY_MOVE_Y_OFFSET, GameConstants.DIAMOND_QUANTITY_MOVE_Y_TIME, GameConstants.DIAMOND_QUANTITY_FADE_OUT_TIME);

            // This is the same count that CheckEndOfClickFeedback waits for.
            GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, SpawnDiamondsToHUD, mIsPlayingFixedNumberOfDiamonds ? GameConstants.NUMBER_OF_DIAMONDS_TO_SPAWN : (uint)mAmount, GameConstants.MINE_DIAMOND_HUD_PARTICLE_SPAWN_INTERVAL);
        }

        public void Cancel()
        {
            GameTimeScheduler.RemoveAll(SpawnDiamondsToHUD);

            // Removed gems never run their arrival callback, so neither the counter nor OnFinish
            // is touched for them.
            foreach (DiamondEffect diamondEffect in mRunningDiamondEffects)
            {
                diamondEffect.Remove();
            }
        }

        #endregion

        #region Privates

        private void SpawnDiamondsToHUD()
        {
            Vector3 parentPosition = mParent.transform.position;
            Vector3 diamondIconPosition = mCurrencyCounter.CurrencyIconPosition;

            DiamondEffect diamondEffect = PoolManager.Instance.PopWithoutPoolElement<DiamondEffect>();
            // The gem is placed before MoveTo, which takes the current position as the start of
            // the flight.
            diamondEffect.transform.position = new Vector3(parentPosition.x, parentPosition.y + mYOffset, GameConstants.DIAMOND_HUD_PARTICLE_Z_POSITION);

            mRunningDiamondEffects.Add(diamondEffect);

            diamondEffect.MoveTo(new Vector3(diamondIconPosition.x, diamondIconPosition.y, GameConstants.DIAMOND_HUD_PARTICLE_Z_POSITION), GameConstants.DIAMOND_HUD_PARTICLE_MOVE_TIME, (arrivedDiamond =>
            {
                mRunningDiamondEffects.Remove(arrivedDiamond);

                mNumberOfDiamondsArrived++;
                mActualCurrencyValue += mCurrencyIncrement;

                // Caps the accumulated float steps at the value read in Run, so the last arrival
                // cannot overshoot it.
                mActualCurrencyValue = Mathf.Min(mActualCurrencyValue, mIncrementedCurrencyValue);

                if (mIsPlayingFixedNumberOfDiamonds)
                {
                    // Here the end check waits for the counter animation, so OnFinish follows the
                    // last visible update; the other branch sets the value and checks at once.
                    mCurrencyCounter.SetCounterValueAnimated(mActualCurrencyValue, GameConstants.TIME_TO_UPDATE_DIAMOND_COUNTER, (() =>
                    {
                        CheckEndOfClickFeedback();
                    }));
                }
                else
                {
                    mCurrencyCounter.SetCounterValue(mActualCurrencyValue);
                    CheckEndOfClickFeedback();
                }

                mCurrencyCounter.PlayIconScaleAnimation();
            }));
        }

        private void CheckEndOfClickFeedback()
        {
            // Finishes when the arrival count equals the expected gem count: 25, or the whole
            // amount, as many as Run spawns.
            if (mNumberOfDiamondsArrived == (mIsPlayingFixedNumberOfDiamonds ? GameConstants.NUMBER_OF_DIAMONDS_TO_SPAWN : (int)mAmount))
            {
                mCurrencyCounter.UpdateAutomatically = true;
                if (OnFinish != null)
                {
                    OnFinish(this);
                }
            }
        }

        #endregion

        #region Events handlers

        private void OnDiamondQuantityExit(DiamondQuantityEffect diamondQuantityEffect)
        {
            diamondQuantityEffect.OnExit -= OnDiamondQuantityExit;
        }

        #endregion
    }
}
