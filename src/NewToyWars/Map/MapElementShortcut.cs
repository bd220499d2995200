/*
 * Base for scene components that stand for one map element. The serialized identification links
 * the object to its saved state. Load and UpdateFromActualState read the element's visibility from
 * SaveManager and pass it to subclass hooks, and the animation-player members let queued play
 * actions drive the element. Subclasses supply the visuals, click handling and playback.
 */
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.NewToyWars.Map
{
    public abstract class MapElementShortcut : MonoBehaviour, IElementAnimationPlayer<string, MapElementIdentification>
    {
        #region Campos

        [SerializeField]
        private MapElementIdentification _identification;

        #endregion Campos

        #region Métodos e Funções

        /// <summary>
        /// Passes the saved visibility to OnVisibilityChanged, whereas UpdateFromActualState passes
        /// the same value to OnSetStaticSprite; what each hook shows is up to the subclass.
        /// </summary>
        public void Load()
        {
            var isVisible = SaveManager.IsMapElementVisible(this.Identification);
            this.OnVisibilityChanged(isVisible);
        }

        public void UpdateFromActualState()
        {
            var isVisible = SaveManager.IsMapElementVisible(this.Identification);
            this.OnSetStaticSprite(isVisible);
        }

        protected abstract void OnVisibilityChanged(bool isVisible);

        protected abstract void OnSetStaticSprite(bool isVisible);

        /// <summary>
        /// Editor callback that renames the GameObject after its concrete type and id, so a
        /// subclass Foo with id 4 is named Foo_4.
        /// </summary>
        private void OnValidate()
        {
            this.name = string.Format("{0}_{1}", this.GetType().Name, this.Identification);
        }

        #region IElementAnimationPlayer<string,MapElementIdentification> Members

        /// <summary>
        /// The int argument is the number of actions still queued, passed on unchanged by
        /// PlayActionContainer.Run.
        /// </summary>
        public abstract bool PlayMapElementAnimation(string animationType, System.Action dropHangUpAction, int remainingNumberOfActions);

        public abstract float GetMapElementPlayTime(string animation);

        #endregion IElementAnimationPlayer<string,MapElementIdentification> Members

        #endregion Métodos e Funções

        #region Propriedades

        [HideInInspector]
        public MapElementIdentification Identification
        {
            get
            {
                return this._identification;
            }
        }

        /// <summary>
        /// Set from outside; nothing in this class assigns it.
        /// </summary>
        public IMap Map { get; set; }

        #endregion Propriedades

        #region Métodos e Funções Next-Level Methods

        public abstract void OnClick();

        public abstract void PrepareForPlayingMapElementAnimation(string firstAnimation);

        #endregion Métodos e Funções Next-Level Methods
    }
}
