/*
 * Fades the tile map's rendered pieces to alpha 0 over CLOUDS_FADE_OUT_TIME and plays the clouds
 * sound. When the animation ends, it hides the clouds and raises OnFadeOut. Awake must run before
 * Visible or Fade are used, because both go through the tile map it caches.
 */
using System;
using UnityEngine;
using peldador.NewToyWars;
using peldador.Utils.Animations;
using peldador.Utils;

namespace peldador.MedievalToyWars.InterfaceElements
{
    /// <summary>
    /// Controla un componente de tipo tk2d y lo desvanece
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(tk2dTileMap))]
    public class Clouds : MonoBehaviour
    {
        //--------
        //atributes
        //--------
        tk2dTileMap mTileMap;
        /// <summary>
        /// Set to true by Fade and never cleared, so each instance fades at most once and later
        /// calls do nothing.
        /// </summary>
        bool mIsAlreadyFading;

        //--------
        //eventos
        //--------
        public event CloudsHandler OnFadeOut;

        //--------
        //propiedades
        //--------
        public bool Visible
        {
            get { return gameObject.activeSelf; }
            set
            {
                gameObject.SetActive(value);
                // The tile map's render data object is toggled explicitly as well, together with
                // this object.
                mTileMap.renderData.SetActive(value);
            }
        }

        //--------
        //unity calls handling
        //--------
        void Awake()
        {
            mTileMap = GetComponent<tk2dTileMap>();
            mIsAlreadyFading = false;
        }

        //--------
        //public methods
        //--------
        public void Fade()
        {
            if (!mIsAlreadyFading)
            {
                mIsAlreadyFading = true;

                // A single keyframe that takes alpha to 0 after the fade time.
                GameobjectAlphaAnimation alphaAnimation = new GameobjectAlphaAnimation(
                    new float[] { GameConstants.CLOUDS_FADE_OUT_TIME },
                    new ValueType[] { 0f },
                    1f,
                    false
                    );
                alphaAnimation.AnimationEnded += AlphaAnimationEnded;
                // The animation targets the GameObject of every Renderer found under the render
                // data, including inactive ones.
                CodeAnimationManager.Instance.ActivateAnimation(
                        alphaAnimation,
                        mTileMap.renderData.GetComponentsInChildren<Renderer>().
                            Select(renderer => renderer.gameObject).ToArray(),
                        false
                    );

                SoundController.PlayCloudsSound();
            }
        }

        //--------
        //event handlers
        //--------
        void AlphaAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
        {
            // The clouds are hidden before listeners are notified, so a handler of OnFadeOut
            // already sees Visible as false.
            Visible = false;
            if (OnFadeOut != null)
                OnFadeOut(this);

        }



        //--------
        //delegated types
        //--------
        public delegate void CloudsHandler(Clouds clouds);
    }
}
