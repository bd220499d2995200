/*
 * A button in the consumables bar that shows an animated icon, a gem sprite and a price. CanUse
 * dims or restores all three through their alpha. Use and Unuse switch between animation clips
 * named after ConsumableAnimations values.
 */
using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
    public class ConsumableIcon : MonoBehaviour
    {
        [SerializeField]
        tk2dSpriteAnimator _icon;
        [SerializeField]
        tk2dTextMesh _price;
        [SerializeField]
        tk2dBaseSprite _gemIcon;
        [SerializeField]
        Consumables _consumableType;

        bool _mCanUse = true;
        
        public Bounds IconSize
        {
            // Untrimmed bounds include the sprite's transparent padding, so the bar's layout
            // spaces icons by their full frame size.
            get { return _icon.Sprite.GetUntrimmedBounds(); }
        }
        public Consumables ConsumableType
        {
            get { return _consumableType; }
        }
        public bool CanUse
        {
            get { return _mCanUse; }
            set
            {
                _mCanUse = value;
                // Each colour keeps its RGB and only changes alpha, to 1 when usable or to
                // DISABLED_CONSUMABLE_ALPHA otherwise.
                _icon.Sprite.color = new Color(_icon.Sprite.color.r, _icon.Sprite.color.g, _icon.Sprite.color.b, value ? 1.0f : GameConstants.DISABLED_CONSUMABLE_ALPHA);
                _gemIcon.color = new Color(_gemIcon.color.r, _gemIcon.color.g, _gemIcon.color.b, value ? 1.0f : GameConstants.DISABLED_CONSUMABLE_ALPHA);
                _price.color = new Color(_price.color.r, _price.color.g, _price.color.b, value ? 1.0f : GameConstants.DISABLED_CONSUMABLE_ALPHA);
            }
        }

        public void Use()
        {
            // The clip name is the enum value's name, so the animation library needs a clip called
            // Using.
            _icon.Play(ConsumableAnimations.Using.ToString());
        }
        public void Unuse()
        {
            _icon.Play(ConsumableAnimations.Normal.ToString());
        }

        public void SetPrice(int price)
        {
            _price.text = price.ToString();
        }
    }
}
