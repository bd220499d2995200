/*
 * A bomb shown on the interface with two sprites, selected and deselected, of which SetSelected
 * keeps exactly one active. Enabling the object resets both sprites' colour to white, and
 * RestoreScale resets both to a fixed scale. Remove hands destruction to the
 * BaseObjectDestroyMethod component found on the same object in Awake.
 */
using UnityEngine;
using peldador.Utils.Animations;
using peldador.NewToyWars.Destroyer;
using peldador.Utils;

namespace peldador.MedievalToyWars.InterfaceElements
{
    public class DemoAmmunition : MonoBehaviour
    {
        #region serializable fields

        [SerializeField]
        tk2dBaseSprite _selectedBombSprite;
        [SerializeField]
        tk2dBaseSprite _deselectedBombSprite;

        #endregion

        #region readonly fields

        /// <summary>
        /// Both sprites share the same normal scale of 2 on x and y, with z left at 1.
        /// </summary>
        static readonly Vector3 SELECTED_BOMB_NORMAL_SCALE = new Vector3(2f, 2f, 1f);
        static readonly Vector3 DESELECTED_BOMB_NORMAL_SCALE = new Vector3(2f, 2f, 1f);

        #endregion

        #region private fields

        BaseObjectDestroyMethod mObjectDestroyMethod;

        #endregion

        #region public read only properties

        /// <summary>
        /// Returns the selected sprite first if both happen to be active, and null when neither is.
        /// </summary>
        public tk2dBaseSprite ActiveSprite
        {
            get
            {
                if (_selectedBombSprite.gameObject.activeSelf)
                    return _selectedBombSprite;
                if (_deselectedBombSprite.gameObject.activeSelf)
                    return _deselectedBombSprite;
                return null;
            }
        }

        #endregion

        #region unity calls handling

        void Awake()
        {
            mObjectDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
        }

        void OnEnable()
        {
            // Clears any tint or alpha left on either sprite every time the object is enabled.
            _selectedBombSprite.color = _deselectedBombSprite.color = Color.white;
        }

        #endregion

        #region public methods

        public void SetSelected(bool isSelected)
        {
            _selectedBombSprite.gameObject.SetActive(isSelected);
            _deselectedBombSprite.gameObject.SetActive(!isSelected);
        }

        public void RestoreScale()
        {
            _selectedBombSprite.scale = SELECTED_BOMB_NORMAL_SCALE;
            _deselectedBombSprite.scale = DESELECTED_BOMB_NORMAL_SCALE;
        }

        public void Remove()
        {
            // Depends on Awake having found a BaseObjectDestroyMethod on this GameObject.
            mObjectDestroyMethod.Destroy();
        }

        #endregion
    }
}
