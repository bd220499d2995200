/*
 * Serializable shop package data: general prices, optional per-platform price sets and the goods
 * given when it is used.
 */
using System;
using UnityEngine;

namespace peldador.NewToyWars.Finance.Shopping
{
    [Serializable]
    public class ShopPackage
    {
        [SerializeField]
        private Price[] _localPrices;

        [SerializeField]
        private PlatformPrice[] _platformLocalPrices;

        [SerializeField]
        private BuyableGood[] _buyableGoods;

        [HideInInspector]
        public Price[] LocalPrices { get { return _localPrices; } }

        [HideInInspector]
        public PlatformPrice[] PlatformLocalPrices { get { return _platformLocalPrices; } }

        [HideInInspector]
        public BuyableGood[] BuyableGoods { get { return _buyableGoods; } }

        /// <summary>
        /// False for a null or empty array, which makes price lookup use LocalPrices.
        /// </summary>
        public bool HasPlatformLocalPrices { get { return _platformLocalPrices != null && _platformLocalPrices.Length > 0; } }
    }
}
