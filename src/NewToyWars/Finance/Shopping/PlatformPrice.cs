/*
 * A serializable set of prices that applies only on the listed runtime platforms, chosen before
 * the package's general prices.
 */
using peldador.Utils;
using System;
using UnityEngine;

namespace peldador.NewToyWars.Finance.Shopping
{
    [Serializable]
    public struct PlatformPrice
    {
        [SerializeField]
        private RuntimePlatform[] _platforms;
        [SerializeField]
        private Price[] _prices;

        [HideInInspector]
        public Price[] Prices { get { return _prices; } }

        [HideInInspector]
        public bool ContainsPlatform(RuntimePlatform platform)
        {
            // No platform list means this set never matches.
            return _platforms != null && _platforms.Contains(platform);
        }
    }
}
