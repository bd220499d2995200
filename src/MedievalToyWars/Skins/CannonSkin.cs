/*
 * Serializable data for one cannon skin, set in the inspector and exposed read-only. It holds a
 * store sprite id and a base sprite id, plus the bomb exit and turret offsets that
 * CannonSkinReceiver applies.
 */
using System;
using UnityEngine;

namespace peldador.MedievalToyWars.Skins
{
    [Serializable]
    public class CannonSkin
    {
        [SerializeField] private int _storeSpriteId;
        [SerializeField] private int _baseSpriteId;
        [SerializeField] private Vector2 _bombExitOffset;
        /// <summary>
        /// Only x and y are used. CannonSkinReceiver keeps the turret's existing z.
        /// </summary>
        [SerializeField] private Vector2 _turretOffset;

        [HideInInspector]
        public int StoreSpriteId
        {
            get
            {
                return _storeSpriteId;
            }
        }
        
        [HideInInspector]
        public int BaseSpriteId
        {
            get
            {
                return _baseSpriteId;
            }
        }
        
        [HideInInspector]
        public Vector2 BombExitOffset
        {
            get
            {
                return _bombExitOffset;
            }
        }
        
        [HideInInspector]
        public Vector2 TurretOffset
        {
            get
            {
                return _turretOffset;
            }
        }
    }
}
