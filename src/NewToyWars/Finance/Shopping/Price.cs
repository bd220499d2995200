/*
 * A serializable amount in one currency; an empty alias falls back to the shared
 * DefaultCurrencyAlias.
 */
using System;
using UnityEngine;

namespace peldador.NewToyWars.Finance.Shopping
{
    [Serializable]
    public struct Price
    {
        [Attributes.CurrencyList]
        [SerializeField]
        private string _currencyAlias;

        [SerializeField]
        private float _amount;

        public Price(string currencyAlias, float amount)
        {
            _currencyAlias = currencyAlias;
            _amount = amount;
        }

        /// <summary>
        /// ShoppingManager's static constructor sets this to the first available currency.
        /// </summary>
        public static string DefaultCurrencyAlias { get; set; }

        [HideInInspector]
        public string CurrencyAlias
        {
            get
            {
                // Null or empty alias resolves to the default, which itself is null until it is
                // set.
                if (string.IsNullOrEmpty(_currencyAlias))
                    return DefaultCurrencyAlias;

                return _currencyAlias;
            }
        }

        [HideInInspector]
        public float Amount
        {
            get { return _amount; }
        }
    }
}
