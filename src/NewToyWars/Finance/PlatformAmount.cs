/*
 * A serializable pairing of a set of runtime platforms with the amount a CurrencyGenerator gives
 * on them.
 */
using peldador.Utils;
using System;
using UnityEngine;

namespace peldador.NewToyWars.Finance
{
    [Serializable]
    public struct PlatformAmount
    {
        [SerializeField]
        private RuntimePlatform[] _platforms;
        [SerializeField]
        private float _amountToGenerate;

        [HideInInspector]
        public float AmountToGenerate { get { return _amountToGenerate; } }

        public bool ContainsPlatform(RuntimePlatform platform)
        {
            // No platform list means this entry matches no platform.
            return _platforms != null && _platforms.Contains(platform);
        }
    }
}
