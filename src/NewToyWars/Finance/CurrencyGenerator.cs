/*
 * Keeps one map element's timed currency production and its open or closed state, measured from a
 * last-use timestamp stored through SaveManager under the element's Identification. Load must run
 * first: it seeds a missing timestamp, then either opens production at once or schedules
 * OpenCurrencyProduction on GameTimeScheduler for the remaining seconds. ProduceCurrency credits
 * CurrencyManager and restarts the wait through ScheduleFromBegin, which saves a new timestamp,
 * reschedules and closes production. The two events report state changes and restarts to
 * listeners. OnApplicationPause re-runs Load on resume and OnDestroy drops the pending callback.
 */
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Map;
using peldador.Utils;
using System;
using UnityEngine;

namespace peldador.NewToyWars.Finance
{
    [RequireComponent(typeof(MapElementShortcut))]
    public class CurrencyGenerator : FullInspector.BaseBehavior
    {
        /// <summary>
        /// Taken in Awake; its Identification is the key for the saved timestamp, so every
        /// SaveManager call here needs it.
        /// </summary>
        private MapElementShortcut mMapElement;
        /// <summary>
        /// Set by Load, so a resume only recomputes state for generators that were loaded before.
        /// </summary>
        private bool mIsLoaded;
        /// <summary>
        /// Null until the first SetCanProduceCurrency; CanProduceCurrency reads null as false.
        /// </summary>
        private bool? _mCanProduceCurrency = null;

        [SerializeField]
        private float _amountToGenerate;

        /// <summary>
        /// Per-platform overrides of _amountToGenerate; the first entry that lists the running
        /// platform wins.
        /// </summary>
        [SerializeField]
        private PlatformAmount[] _platformsAmounts;
        public delegate void CurrencyGeneratorHandle(CurrencyGenerator currencyGenerator);

        [Attributes.CurrencyList]
        [SerializeField]
        private string _currencyToGenerate;

        /// <summary>
        /// Wait length in minutes; the code turns it into seconds as minutes * 60 for scheduling.
        /// </summary>
        [SerializeField]
        private int _minutesToGenerate;

        [HideInInspector]
        public float AmountToGenerate
        {
            get
            {
                // With no overrides, or none for this platform, the serialized default is used.
                if (_platformsAmounts != null)
                {
                    RuntimePlatform runtimePlatform = Application.platform;
                    foreach (PlatformAmount platformAmount in _platformsAmounts)
                    {
                        if (platformAmount.ContainsPlatform(runtimePlatform))
                            return platformAmount.AmountToGenerate;
                    }
                }
                return _amountToGenerate;
            }
        }

        [HideInInspector]
        public bool CanProduceCurrency
        {
            get { return _mCanProduceCurrency ?? false; }
        }

        [HideInInspector]
        public int MinutesToGenerate
        {
            get { return _minutesToGenerate; }
        }

        [HideInInspector]
        public string CurrencyToGenerate
        {
            get { return _currencyToGenerate; }
        }

        private void SetCanProduceCurrency(bool canProduce)
        {
            // Raises the event only on a real change; the first call always raises it, even when
            // it sets false.
            if (_mCanProduceCurrency != canProduce || !_mCanProduceCurrency.HasValue)
            {
                _mCanProduceCurrency = canProduce;

                if (OnCurrencyProductionStateChanged != null)
                {
                    OnCurrencyProductionStateChanged(this);
                }
            }
        }

        [HideInInspector]
        public float? RemainingSecondsToOpen
        {
            get
            {
                // Null while production is open; otherwise the countdown is recomputed from the
                // saved timestamp on every read, not from the scheduler.
                if (CanProduceCurrency) return null;

                long lastTimeUsed = SaveManager.GetLastTimeUsedCurrencyGenerator(mMapElement.Identification);
                return GetRemainingSecondsToOpen(lastTimeUsed);
            }
        }

        [HideInInspector]
        public DateTime? UnlockedDate
        {
            get
            {
                // Only gives a value while production is open; it is the saved last-use time plus
                // the interval, in the same local-clock ticks that Load and ScheduleFromBegin
                // store.
                if (!CanProduceCurrency) return null;

                long lastTimeUsed = SaveManager.GetLastTimeUsedCurrencyGenerator(mMapElement.Identification);
                return new DateTime(lastTimeUsed).AddMinutes(MinutesToGenerate);
            }
        }

        public event CurrencyGeneratorHandle OnCurrencyProductionStateChanged;
        public event CurrencyGeneratorHandle OnCurrencyProductionScheduled;

        protected override void Awake()
        {
            base.Awake();
            mMapElement = GetComponent<MapElementShortcut>();
            mIsLoaded = false;
        }

        private void OnApplicationPause(bool paused)
        {
            // On resume the wait is recomputed against the clock from the saved timestamp, which
            // opens production if the wait passed while the app was paused.
            if (!paused && mIsLoaded)
            {
                Load();
            }
        }

        public void Load()
        {
            mIsLoaded = true;
            long lastTimeUsed = SaveManager.GetLastTimeUsedCurrencyGenerator(mMapElement.Identification);

            // Zero is taken as never used: the timestamp is set to now minus the interval so the
            // generator opens at once; with 30 minutes it stores now - 30 min, elapsed is 30, not
            // below 30, so it opens.
            if (lastTimeUsed == 0)
            {
                lastTimeUsed = DateTime.Now.AddMinutes(MinutesToGenerate * -1).Ticks;
                SaveManager.SetLastTimeUsedCurrencyGenerator(mMapElement.Identification, lastTimeUsed);
            }

            float? remainingSecondsToOpen = GetRemainingSecondsToOpen(lastTimeUsed);
            if (remainingSecondsToOpen.HasValue)
            {
                ScheduleOpenCurrencyProduction(remainingSecondsToOpen.Value);
                SetCanProduceCurrency(false);
            }
            else
            {
                // Any pending open is dropped before opening now so it cannot fire again later.
                GameTimeScheduler.RemoveAll(OpenCurrencyProduction);
                OpenCurrencyProduction();
            }
        }

        private void OpenCurrencyProduction()
        {
            SetCanProduceCurrency(true);
        }

        public void ProduceCurrency()
        {
            if (CanProduceCurrency)
            {
                // The amount is the platform-specific value from AmountToGenerate; the restart
                // happens whether or not CurrencyManager accepts the amount.
                CurrencyManager.Instance.AddValue(_currencyToGenerate, AmountToGenerate);
                ScheduleFromBegin();
            }
        }

        private float? GetRemainingSecondsToOpen(long lastTimeUsedTicks)
        {
            DateTime lastTimeUsed = new DateTime(lastTimeUsedTicks);
            TimeSpan timeSpanFromLastGenerate = DateTime.Now - lastTimeUsed;

            // Null means the wait is over; elapsed time exactly equal to the interval already
            // counts as over.
            if (timeSpanFromLastGenerate.TotalMinutes >= _minutesToGenerate)
            {
                return null;
            }

            // With 10 minutes and 4 minutes elapsed: 600 - 240 = 360 seconds left.
            float remainingSeconds = (_minutesToGenerate * 60) - (float)timeSpanFromLastGenerate.TotalSeconds;

            return remainingSeconds;
        }

        private void ScheduleOpenCurrencyProduction(float timeInSeconds)
        {
            // Clears earlier callbacks first, so only one open is pending per generator.
            GameTimeScheduler.RemoveAll(OpenCurrencyProduction);
            GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, OpenCurrencyProduction, 1, timeInSeconds);
        }

        private void ScheduleFromBegin()
        {
            // Order matters: the timestamp is saved before scheduling so RemainingSecondsToOpen
            // and a later Load read the new start.
            SaveManager.SetLastTimeUsedCurrencyGenerator(mMapElement.Identification, DateTime.Now.Ticks);
            ScheduleOpenCurrencyProduction(_minutesToGenerate * 60);
            SetCanProduceCurrency(false);

            if (OnCurrencyProductionScheduled != null)
            {
                OnCurrencyProductionScheduled(this);
            }
        }

        private void OnDestroy()
        {
            // Removes the callback so the scheduler does not call into a destroyed component.
            GameTimeScheduler.RemoveAll(OpenCurrencyProduction);
        }
    }
}
