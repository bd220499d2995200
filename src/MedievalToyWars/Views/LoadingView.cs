/*
 * Shows a loading overlay with a colour-cycling "loading" text. `Show` takes over input and draws
 * the overlay above every layer. `Close` gives input back and destroys the view. The text
 * animation is built once and runs only while the object is enabled.
 */
using peldador.NewToyWars.Loading;
using peldador.NewToyWars.Destroyer;
using peldador.tk2d;
using peldador.tk2d.Animations;
using peldador.Utils;
using peldador.Utils.LayerSystem;

using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
    [PoolElementDescriptor("Prefabs/Views/LoadingView", 1)]
    public class LoadingView : MonoBehaviour, ILoadingView
    {
        [SerializeField]
        private tk2dTextMesh _loadingTextMesh;

        private Tk2dTextColorAnimation mTextColorAnimation;
        private BaseObjectDestroyMethod mDestroyMethod;
        #region ILoadingView implementation

        public GameObject GameObject
        {
            get
            {
                return gameObject;
            }
        }
        private void Awake()
        {
            // The animation is built once in `Awake` and reused on every enable rather than
            // rebuilt each time.
            mTextColorAnimation = new Tk2dTextColorAnimation(
                    GameConstants.LOADING_TEXT_ANIMATION_COLORS.GetTimes(), GameConstants.LOADING_TEXT_ANIMATION_COLORS.GetValues(), GameConstants.LOADING_TEXT_ANIMATION_COLORS.GetFirstValue(), true);

            this.mDestroyMethod = this.GetComponent<BaseObjectDestroyMethod>();
        }
        /// <summary>
        /// Starting and stopping the animation on enable and disable keeps it tied to the view's
        /// visibility.
        /// </summary>
        private void OnEnable()
        {
            CodeAnimationManager.Instance.ActivateAnimation(mTextColorAnimation, new[] { _loadingTextMesh }, false);
        }

        private void OnDisable()
        {
            CodeAnimationManager.Instance.StopAndRemoveAnimation(mTextColorAnimation);
        }

        public void Show()
        {
            // Input is turned off while loading. The camera depth is set one above the current
            // maximum so the overlay covers all layers.
            LayerManager.Instance.ListenInputs = false;
            camera.depth = LayerManager.Instance.GetCurrentMaxDepth() + 1;
        }

        /// <summary>
        /// Turns input back on before destroying the object through its destroy-method component.
        /// </summary>
        public void Close()
        {
            LayerManager.Instance.ListenInputs = true;
            this.mDestroyMethod.Destroy();
        }
        #endregion
    }
}
