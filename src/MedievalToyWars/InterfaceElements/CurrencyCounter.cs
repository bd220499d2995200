/*
 * Shows the amount of one currency in a tk2d text mesh, written as "value/limit" when
 * CurrencyManager reports a limit for it. Awake caches the alias and limit, builds the icon scale
 * animation, sets up the marquee and subscribes to currency changes. OnDestroy unsubscribes and
 * stops the animation. When automatic updating is on, each change event writes the new value at
 * once. SetCounterValueAnimated instead counts the marquee from the shown number towards a goal,
 * and Update stops the marquee once it reaches the real amount.
 */
using System;
using peldador.NewToyWars.Finance;
using UnityEngine;
using peldador.tk2d;
using peldador.tk2d.Animations;
using peldador.Utils;
using peldador.Utils.Typing;

namespace peldador.MedievalToyWars.InterfaceElements
{
    [DisallowMultipleComponent]
    public class CurrencyCounter : MonoBehaviour
    {
        [SerializeField]
        private MarqueeBehaviour _marqueeBehaviour;
        [SerializeField]
        private tk2dTextMesh _quantityCounter;

        [SerializeField]
        private tk2dBaseSprite _currencyIcon;

        [SerializeField]
        private TypeOfCurrencies _currency;

        [SerializeField]
        private bool _updateAutomatically;

        private String mCurrencyAlias;
        private float? mCurrencyLimit;
        private Tk2dSpriteScaleAnimation mScaleAnimation;
        private Tk2dTextMeshContainer mTextMeshContainer;
        private Action mOnMarqueeEndedHandler;
        private Semaphore mUpdateAutomaticallyLockSemaphore;

        /// <summary>
        /// The setter acts only when the inspector flag is on. False adds a lock and true removes
        /// one, so each suspend needs a matching resume, and the getter is true only when no locks
        /// remain.
        /// </summary>
        public bool UpdateAutomatically
        {
            get { return _updateAutomatically && !mUpdateAutomaticallyLockSemaphore.IsLocked; }
            set
            {
                if (_updateAutomatically)
                {
                    if (value)
                    {
                        mUpdateAutomaticallyLockSemaphore.RemoveLock();
                    }
                    else
                    {
                        mUpdateAutomaticallyLockSemaphore.AddLock();
                    }
                }
            }
        }

        public Vector3 CurrencyIconPosition
        {
            get { return _currencyIcon.transform.position; }
        }

        public TypeOfCurrencies Currency
        {
            get { return _currency; }
        }

        private void Awake()
        {
            // This must be created first, because the UpdateAutomatically getter reads it a few
            // lines below.
            mUpdateAutomaticallyLockSemaphore = new Semaphore(null);
            mCurrencyAlias = _currency.ToString();
            mCurrencyLimit = CurrencyManager.Instance.GetLimit(mCurrencyAlias);
            mScaleAnimation = new Tk2dSpriteScaleAnimation(GameConstants.TIME_AND_SCALE_CURRENCY_ICON_SCALE_ANIMATION.GetTimes(),
                                                                     GameConstants.TIME_AND_SCALE_CURRENCY_ICON_SCALE_ANIMATION.GetScales(),
                                                                     _currencyIcon.scale,
                                                                     false);
            
            // This can run before mTextMeshContainer exists, because SetCounterValue writes to
            // _quantityCounter directly.
            if (UpdateAutomatically)
            {
                UpdateValue(false);
            }

            mTextMeshContainer = new Tk2dTextMeshContainer(_quantityCounter);

            _marqueeBehaviour.RoundToInt = true;
            _marqueeBehaviour.TargetTextMesh = mTextMeshContainer;

            // The marquee gets the same format as SetCounterValue, with the limit rounded, so a
            // limit of 49.6 shows as "/50" in both animated and static text.
            if (mCurrencyLimit.HasValue)
            {
                _marqueeBehaviour.CustomFormat = "{0}/{1}";
                _marqueeBehaviour.AdditionalData = Mathf.RoundToInt(mCurrencyLimit.Value).ToString();
            }

            _marqueeBehaviour.OnEnded += MarqueeBehaviourOnEnded;
            CurrencyManager.Instance.CurrencyValueChanged += OnCurrencyValueChanged;
        }

        /// <summary>
        /// While counting, reaching or passing the real amount ends the run and snaps the text to
        /// that amount. For example, a marquee heading to 120 while the manager holds 100 stops at
        /// 100.
        /// </summary>
        private void Update()
        {
            if (_marqueeBehaviour.IsRunning)
            {
                float currencyAmount = CurrencyManager.Instance.GetValue(Currency.ToString());
                
                if (_marqueeBehaviour.CurrentValue >= currencyAmount)
                {
                    _marqueeBehaviour.StopRunning();
                    UpdateValue(false);
                }
            }
        }

        /// <summary>
        /// This calls the handler from the latest SetCounterValueAnimated call, which stays set
        /// until a later call replaces it.
        /// </summary>
        private void MarqueeBehaviourOnEnded(MarqueeBehaviour marqueeBehaviour)
        {
            if (mOnMarqueeEndedHandler != null)
            {
                mOnMarqueeEndedHandler();
            }
        }

        /// <summary>
        /// Events for other currencies are ignored, and so are all events while automatic updating
        /// is locked.
        /// </summary>
        private void OnCurrencyValueChanged(String currencyAlias, float value, float increment)
        {
            if (currencyAlias.Equals(mCurrencyAlias) &&
                UpdateAutomatically)
            {
                SetCounterValue(value);
            }
        }

        private void StopScaleAnimation()
        {
            CodeAnimationManager.Instance.StopAndRemoveAnimation(mScaleAnimation);
        }

        private void OnDestroy()
        {
            CurrencyManager.Instance.CurrencyValueChanged -= OnCurrencyValueChanged;
            StopScaleAnimation();
        }

        private float GetActualRealValue()
        {
            return CurrencyManager.Instance.GetValue(mCurrencyAlias);
        }

        public void PlayIconScaleAnimation()
        {
            // The animation is removed first so the same animation object is never activated
            // twice.
            StopScaleAnimation();
            CodeAnimationManager.Instance.ActivateAnimation(mScaleAnimation, new tk2dBaseSprite[] { _currencyIcon }, false);
        }

        /// <summary>
        /// The shown value is always read from CurrencyManager, not from any pending marquee goal.
        /// </summary>
        public void UpdateValue(bool animated)
        {
            SetCounterValue(GetActualRealValue());

            if (animated)
            {
                PlayIconScaleAnimation();
            }
        }

        /// <summary>
        /// This writes the text directly and bypasses the marquee. Mathf.RoundToInt rounds halves
        /// to even, so 12.5 with a limit of 100 shows "12/100".
        /// </summary>
        public void SetCounterValue(float value)
        {
            float currentValue = GetActualRealValue();

            int roundedValue = Mathf.RoundToInt(value);

            if (mCurrencyLimit.HasValue)
            {
                _quantityCounter.text = String.Format("{0}/{1}", roundedValue, Mathf.RoundToInt(mCurrencyLimit.Value));
            }
            else
            {
                _quantityCounter.text = roundedValue.ToString();
            }
        }
        
        public void SetCounterValueAnimated(float value, float time, Action onEndedHandler)
        {
            float currentValue = GetActualRealValue();
            mOnMarqueeEndedHandler = onEndedHandler;
            
            // While a run is active only its goal moves, and the time argument is not used.
            if (_marqueeBehaviour.IsRunning)
            {
                _marqueeBehaviour.SetNewGoal(value);
            }
            else
            {
                // Starts from the number currently shown, the part before any "/limit".
                _marqueeBehaviour.StartRunning(Single.Parse(mTextMeshContainer.Text.Split('/')[0]), value, time);
            }
        }
    }
}
