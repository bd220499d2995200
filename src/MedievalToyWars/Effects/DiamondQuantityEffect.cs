/*
 * Floats a plus sign, a gem icon and a number upward, then fades them out and signals the end
 * through OnExit. Animate resets the colours and starts the rise. When the rise ends,
 * MoveUpAnimationEnded starts a fade of the two sprites and a matching fade of the text, both
 * lasting the time stored by Animate. Only the end of the sprite fade is handled: it raises OnExit
 * and then destroys the object through its destroy method.
 */
using peldador.MedievalToyWars.Skins;
using peldador.NewToyWars.Destroyer;
using peldador.tk2d.Animations;
using peldador.Utils;
using peldador.Utils.Animations;
using UnityEngine;

namespace peldador.MedievalToyWars.Effects
{
    [RequireComponent(typeof(BaseObjectDestroyMethod)), PoolElementDescriptor("Prefabs/Effects/DiamondQuantity", 2)]
    public class DiamondQuantityEffect : MonoBehaviour
    {
        #region Delegates

        public delegate void DiamondQuantityEffectHandler(DiamondQuantityEffect diamondQuantityEffect);

        #endregion

        #region Publics inspector fields

        [SerializeField]
        private tk2dBaseSprite _diamond;

        [SerializeField]
        private tk2dBaseSprite _plus;

        [SerializeField]
        private tk2dTextMesh _quantity;

        #endregion

        #region Events

        public event DiamondQuantityEffectHandler OnExit;

        #endregion

        #region Privates

        private BaseObjectDestroyMethod mDestroyMethod;

        /// <summary>
        /// Fade length stored by Animate for the second stage, which starts in the rise's end
        /// handler.
        /// </summary>
        private float mFadeOutTime;

        #endregion

        #region Get / Set

        public Vector3 DiamondGlobalPosition
        {
            get { return _diamond.transform.position; }
        }

        #endregion

        #region Mono overrides

        void Awake()
        {
            mDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
        }

        #endregion

        #region Publics

        public void SetDiamondQuantity(float quantity)
        {
            // Rounded to the nearest whole number, so 12.6 is shown as 13.
            _quantity.text = Mathf.RoundToInt(quantity).ToString();
        }

        public void Animate(float upDistance, float moveTime, float fadeOutTime)
        {
            // Restores full opacity in case this object was faded out by an earlier run.
            _quantity.color = _plus.color = _diamond.color = Color.white;

            Vector3 origin = gameObject.transform.localPosition;
            // The rise is in local space, upDistance above the current local position, with x and
            // z unchanged.
            Vector3 final = new Vector3(origin.x, origin.y + upDistance, origin.z);

            GameobjectLocalPositionAnimation moveUpAnimation = new GameobjectLocalPositionAnimation(Providers.SingleTime(moveTime), Providers.Single(final), Providers.Single(origin), false, Coordinate3D.X | Coordinate3D.Y | Coordinate3D.Z);
            moveUpAnimation.AnimationEnded += MoveUpAnimationEnded;

            mFadeOutTime = fadeOutTime;

            CodeAnimationManager.Instance.ActivateAnimation(moveUpAnimation, gameObject);
        }

        #endregion

        #region Privates

        private void MoveUpAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
        {
            e.Animation.AnimationEnded -= MoveUpAnimationEnded;

            // Both fades go from opaque white to white with zero alpha over mFadeOutTime; the text
            // fade is not watched because its length is the same.
            Tk2dSpriteColorAnimation diamondFadeOutAnimation = new Tk2dSpriteColorAnimation(Providers.SingleTime(mFadeOutTime), Providers.Single(new Color(Color.white.r, Color.white.g, Color.white.b, 0)), Providers.Single(Color.white), false);
            Tk2dTextColorAnimation quantityFlyUpAndFadeOutAnimation = new Tk2dTextColorAnimation(Providers.SingleTime(mFadeOutTime), Providers.Single(new Color(Color.white.r, Color.white.g, Color.white.b, 0)), Providers.Single(Color.white), false);

            diamondFadeOutAnimation.AnimationEnded += DiamondFadeOutAnimationEnded;

            CodeAnimationManager.Instance.ActivateAnimation(diamondFadeOutAnimation, _diamond, _plus);
            CodeAnimationManager.Instance.ActivateAnimation(quantityFlyUpAndFadeOutAnimation, _quantity);
        }

        private void DiamondFadeOutAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
        {
            e.Animation.AnimationEnded -= DiamondFadeOutAnimationEnded;

            // OnExit is raised before Destroy, while the object is still live.
            if (OnExit != null)
            {
                OnExit(this);
            }

            mDestroyMethod.Destroy();
        }

        #endregion
    }
}
