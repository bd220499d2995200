/*
 * Keeps named counters that count consecutive repeats of the same flag value, optionally gated by
 * an evaluator and compared with a per-name limit. CreateCounter must run for a name before
 * GetCounter works, and IsCounterReached also needs a limit, because both read dictionaries by key
 * and a missing key throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using peldador.Utils;

namespace peldador.NewToyWars
{
    public class RetryCounter<T>
    {
        private Dictionary<String, T> mFlags = new Dictionary<String, T>();
        private Dictionary<String, Int32> mCounters = new Dictionary<String, Int32>();
        private Dictionary<String, Int32> mLimits = new Dictionary<String, Int32>();
        private Dictionary<String, Func<Boolean>> mEvaluators = new Dictionary<String, Func<Boolean>>();

        public void CreateCounter(String identifier, Int32? limit = null)
        {
            this.mCounters[identifier] = 0;

            if (limit.HasValue)
            {
                this.mLimits[identifier] = limit.Value;
            }
        }

        protected void SetCounter(String identifier, Int32 value)
        {
            this.mCounters[identifier] = value;
        }

        private void ClearCounter(String identifier)
        {
            this.SetCounter(identifier, 0);
        }

        public void AddCounter(T flag, String identifier)
        {
            var newValue = 1;

            // Example: flags A, A, B for one name give counts 1, 2, 1. The new flag is stored even
            // when the evaluator then rejects the update, so a rejected call still changes what
            // counts as a repeat.
            if (this.mFlags.ContainsKey(identifier) &&
                this.mFlags[identifier].Equals(flag))
            {
                newValue = this.mCounters[identifier] + 1;
            }

            else
            {
                this.mFlags[identifier] = flag;
            }

            if (!this.mEvaluators.ContainsKey(identifier) ||
                 this.mEvaluators[identifier].Invoke())
            {
                SetCounter(identifier, newValue);
            }
        }

        public void SetEvaluator(String counter, Func<Boolean> evaluator)
        {
            this.mEvaluators[counter] = evaluator;
        }

        public Int32 GetCounter(String counter)
        {
            return this.mCounters[counter];
        }

        /// <summary>
        /// Reaching the limit resets the count to 0, so a true result is returned once and counting
        /// starts over.
        /// </summary>
        public Boolean IsCounterReached(String counter)
        {
            if (this.GetCounter(counter) >= this.mLimits[counter])
            {
                this.ClearCounter(counter);
                return true;
            }

            return false;
        }

        public void ClearAllCounters()
        {
            // The keys are copied first because ClearCounter writes into mCounters, which may not
            // change while its Keys are being enumerated.
            foreach (var key in this.mCounters.Keys.ToArray())
            {
                this.ClearCounter(key);
            }
        }
    }
}
