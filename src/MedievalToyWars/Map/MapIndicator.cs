using UnityEngine;
using peldador.Utils;

namespace peldador.MedievalToyWars.Map
{
    /// <summary>
    /// Icon at the edge of the screen pointing at a map object out of view, e.g. a mine with its
    /// diamonds ready. It hides while the object is in view.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(tk2dBaseSprite))]
    [RequireComponent(typeof(BoxCollider))]
    public class MapIndicator : MonoBehaviour
    {
        #region Constants

        /// <summary>
        /// The time the map takes to reach the target, as everywhere on the map.
        /// </summary>
        private const float TIME_TO_FOCUS = 0.8f;

        #endregion

        #region Fields

        private tk2dBaseSprite mSprite;
        private Renderer mTarget;
        private bool? mIsShown;

        #endregion

        #region Behaviours

        private void Awake()
        {
            mSprite = GetComponent<tk2dBaseSprite>();
        }

        private void LateUpdate()
        {
            if (mTarget != null)
            {
                UpdateIndicator();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The type is the sprite of the icon; the icon takes taps a little beyond its edges.
        /// </summary>
        public void BeginTrack(Renderer target, MapIndicatorType type)
        {
            mTarget = target;
            mSprite.spriteId = (int)type;

            Vector3 spriteSize = mSprite.GetUntrimmedBounds().size;
            GetComponent<BoxCollider>().size = new Vector3(spriteSize.x + GameConstants.MAP_INDICATOR_COLLIDER_INCREMENT_X,
                                                           spriteSize.y + GameConstants.MAP_INDICATOR_COLLIDER_INCREMENT_Y,
                                                           spriteSize.z);
            UpdateIndicator();
        }

        public void StopTrack()
        {
            mTarget = null;
            MapIndicatorManager.Layer.RemoveClickableObject(gameObject);
            Destroy(gameObject);
        }

        public void FocusOnTarget()
        {
            if (mTarget != null)
            {
                MapIndicatorManager.Map.FocusWithVelocity(mTarget.transform.position, TIME_TO_FOCUS);
            }
        }

        /// <summary>
        /// Shown only while the target is out of view, at the point of the screen edge nearest to
        /// it, kept clear of the HUD on top.
        /// </summary>
        private void UpdateIndicator()
        {
            bool isShown = !mTarget.isVisible;
            if (mIsShown != isShown)
            {
                mIsShown = isShown;
                mSprite.renderer.enabled = isShown;
                MapIndicatorManager.Layer.SetInputStateOnComponent(name, isShown);
            }

            if (!isShown)
            {
                return;
            }

            Camera targetCamera = mTarget.gameObject.GetParentCamera(false);
            Camera indicatorCamera = gameObject.GetParentCamera(false);
            Vector3 position = indicatorCamera.ScreenToWorldPoint(targetCamera.WorldToScreenPoint(mTarget.transform.position));

            Vector3 minimum = indicatorCamera.ScreenToWorldPoint(Vector3.zero);
            Vector3 maximum = indicatorCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
            Vector3 halfSize = mSprite.GetUntrimmedBounds().extents;

            float x = Mathf.Clamp(position.x,
                                  minimum.x + GameConstants.MAP_INDICATOR_LEFT_OFFSET + halfSize.x,
                                  maximum.x - GameConstants.MAP_INDICATOR_RIGHT_OFFSET - halfSize.x);
            float y = Mathf.Clamp(position.y,
                                  minimum.y + GameConstants.MAP_INDICATOR_BOTTOM_OFFSET + halfSize.y,
                                  maximum.y - GameConstants.MAP_INDICATOR_TOP_OFFSET - halfSize.y);

            transform.position = new Vector3(x, y, GameConstants.MAP_INDICATOR_Z_POSITION);
        }

        #endregion
    }
}
