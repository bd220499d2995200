/*
 * Serializable data for one hat skin: the sprite id that HatReceiver applies, and a separate store
 * sprite id.
 */
using System;
using UnityEngine;

namespace peldador.MedievalToyWars.Skins
{
    [Serializable]
    public class HatSkin
    {
        [SerializeField] private int _spriteId;
        [SerializeField] private int _storeSpriteId;

        [HideInInspector]
        public int SpriteId
        {
            get
            {
                return _spriteId;
            }
        }
        
        [HideInInspector]
        public int StoreSpriteId
        {
            get
            {
                return _storeSpriteId;
            }
        }
    }
}
