/*
 * Plays the tk2d animation clip whose name matches the KingAnimations value passed in.
 */
using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
    /// <summary>
    /// Controla la animación del Rey en el juego
    /// </summary>
    [RequireComponent(typeof(tk2dSpriteAnimator))]
    public class King : MonoBehaviour
    {
        private tk2dSpriteAnimator mSpriteAnimator;

        void Awake()
        {
            mSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
        }

        public void PlayAnimation(KingAnimations kingAnimation)
        {
            mSpriteAnimator.Play(kingAnimation.ToString());
        }
    }
}
