/*
 * Base for movement components whose per-frame step runs only while the required PausableBehaviour
 * is not paused. Subclasses put the motion in CustomUpdate and their stop behaviour in Disable.
 */
using peldador.Utils.Pause;
using UnityEngine;

namespace peldador.NewToyWars.Movements
{
    [RequireComponent(typeof(PausableBehaviour))]
    public abstract class BaseMovement : MonoBehaviour
    {
        ///<summary>Cache of required component.</summary>
        private PausableBehaviour mPausableBehaviour;

        /// <summary>
        /// A subclass that overrides Awake must call base.Awake, or the cached component stays null
        /// and Update throws.
        /// </summary>
        protected virtual void Awake()
        {
            this.mPausableBehaviour = this.GetComponent<PausableBehaviour>();
        }

        protected abstract void CustomUpdate();

        public abstract void Disable();

        private void Update()
        {
            if (!this.mPausableBehaviour.IsPaused)
            {
                this.CustomUpdate();
            }
        }
    }
}
