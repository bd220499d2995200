/*
 * A purchasable pack that adds a fixed quantity of one currency when its effect runs.
 */
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using UnityEngine;

namespace peldador.MedievalToyWars.Finance.Shopping.Consumables
{
    /// <summary>
    /// Derives from BuyableGood directly, so unlike the consumables it leaves the video-reward flag
    /// alone.
    /// </summary>
    public class CoinPackGood : BuyableGood
    {
        #region Publics inspector fields

        [CurrencyList]
        [SerializeField]
        private string _currency;

        [SerializeField]
        private int _quantity;

        [SerializeField]
        private int? _freeGemsQuantity;

        #endregion

        #region Get / Set

        [HideInInspector]
        public string Currency
        {
            // A null or empty alias falls back to the default currency alias of Price.
            get { return string.IsNullOrEmpty(_currency) ? Price.DefaultCurrencyAlias : _currency; }
        }

        [HideInInspector]
        public int Quantity
        {
            get { return _quantity; }
        }

        [HideInInspector]
        public int? FreeGemsQuantity
        {
            get { return _freeGemsQuantity; }
        }

        #endregion

        #region Overrides

        public override void DoEffect()
        {
            CurrencyManager.Instance.AddValue(Currency, Quantity);
        }

        #endregion
    }
}
