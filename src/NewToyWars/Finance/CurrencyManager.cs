/*
 * Holds currency balances through SaveManager behind a singleton made by Initialize; Instance is
 * null until that call. Limits are computed once at construction, only for currencies whose
 * definition has HasLimit, and every change passes through InternalAddValue, which keeps the
 * balance within zero and that limit.
 */
using peldador.NewToyWars.Databases;
using System.Collections.Generic;

namespace peldador.NewToyWars.Finance
{
    public class CurrencyManager
    {
        private static CurrencyManager _sInstance;

        private Dictionary<string, float> mCurrenciesLimits = new Dictionary<string, float>();

        private CurrencyManager(ICurrencyLimitCalculator maximumValueCalculator)
        {
            foreach (var currencyDefinition in CurrenciesDatabase.Instance.Entries.AvailableCurrencies)
            {
                if (currencyDefinition.HasLimit)
                {
                    string alias = currencyDefinition.Alias;
                    float maximumValue = maximumValueCalculator.CalculateMaximumValue(alias);
                    // Dictionary.Add throws if two definitions share an alias.
                    mCurrenciesLimits.Add(alias, maximumValue);
                }
            }
        }

        public delegate void CurrencyManagerValueChanged(string currencyAlias, float newValue, float increment);

        public event CurrencyManagerValueChanged CurrencyValueChanged;

        public static CurrencyManager Instance
        {
            get { return _sInstance; }
        }

        public static void Initialize(ICurrencyLimitCalculator maximumValueCalculator)
        {
            _sInstance = new CurrencyManager(maximumValueCalculator);
        }

        public float GetValue(string currencyAlias)
        {
            return SaveManager.GetValueOfCurrency(currencyAlias);
        }

        public bool AddValue(string currencyAlias, float value)
        {
            return InternalAddValue(currencyAlias, value);
        }

        public bool RemoveValue(string currencyAlias, float value)
        {
            var currencyDefinition = CurrenciesDatabase.Instance.GetCurrencyDefinition(currencyAlias);
            // Currencies marked CannotDecrement refuse any removal and report false.
            if (currencyDefinition.CannotDecrement)
                return false;

            return InternalAddValue(currencyAlias, -value);
        }

        public float? GetLimit(string currencyAlias)
        {
            // Null means the currency has no upper limit.
            if (mCurrenciesLimits.ContainsKey(currencyAlias))
                return mCurrenciesLimits[currencyAlias];
            else
                return null;
        }

        private bool InternalAddValue(string currencyAlias, float value)
        {
            float currencyValue = SaveManager.GetValueOfCurrency(currencyAlias);
            float finalCurrencyValue = currencyValue + value;
            float? limit = GetLimit(currencyAlias);
            // A change is kept only if the result stays in [0, limit]; with balance 80 and limit
            // 100, adding 30 gives 110 and is refused with nothing stored, adding 20 gives 100 and
            // is kept, removing 90 gives -10 and is refused.
            if (finalCurrencyValue >= 0 && (!limit.HasValue || finalCurrencyValue <= limit))
            {
                SaveManager.SetValueOfCurrency(currencyAlias, finalCurrencyValue);

                // Adding zero is stored and reported as success, but raises no event.
                if (finalCurrencyValue != currencyValue)
                {
                    if (CurrencyValueChanged != null)
                    {
                        CurrencyValueChanged(currencyAlias, finalCurrencyValue, value);
                    }
                }
                return true;
            }

            return false;
        }
    }
}
