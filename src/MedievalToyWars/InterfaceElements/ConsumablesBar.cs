/*
 * Collects the ConsumableIcon children once in Awake, keyed by type, and sets each icon's price
 * from the shop. Refresh shows only the consumables that are available and lines them up left to
 * right inside the sliced sprite. It then widens or narrows the sprite to fit them, and hides the
 * whole bar when no consumable is available.
 */
using System.Collections.Generic;
using peldador.NewToyWars.Finance.Shopping;
using peldador.tk2d;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(tk2dSlicedSprite))]
    public class ConsumablesBar : MonoBehaviour
    {
        //--------
        //atributes
        //--------
        tk2dSlicedSprite mSlicedSprite;
        Dictionary<Consumables, ConsumableIcon> mConsumablesIcons = new Dictionary<Consumables, ConsumableIcon>();

        public Vector2 Size
        {
            get { return mSlicedSprite.GetWorldDimensions(); }
        }
        public ConsumableIcon[] ConsumablesIcons
        {
            get { return mConsumablesIcons.Values.ToArray(); }
        }


        //--------
        //unity calls handling
        //--------
        void Awake()
        {
            mSlicedSprite = GetComponent<tk2dSlicedSprite>();

            foreach (ConsumableIcon consumableIcon in GetComponentsInChildren<ConsumableIcon>(true))
            {
                Consumables consumable = consumableIcon.ConsumableType;
                // Dictionary.Add throws if two child icons have the same consumable type.
                mConsumablesIcons.Add(consumable, consumableIcon);
                // Takes the first local price for the consumable's shop package and rounds it to
                // the nearest int. First throws if the shop returns no prices.
                consumableIcon.SetPrice(Mathf.RoundToInt(ShoppingManager.GetLocalPrices(consumable.ToShopPackageAlias().ToString()).First().Amount));
            }

        }

        //--------
        //public methods
        //--------
        public void Refresh()
        {
            foreach (var consumableIcon in ConsumablesIcons)
                consumableIcon.gameObject.SetActive(SaveManagerAdditions.IsConsumableAvailable(consumableIcon.ConsumableType));

            // The children are queried again, keeping those just made active, so layout follows
            // hierarchy order rather than dictionary order.
            var consumablesIcons = GetComponentsInChildren<ConsumableIcon>(true).Where(consumable => consumable.gameObject.activeSelf).ToArray();

            bool mayBeVisible = consumablesIcons.Length > 0;

            gameObject.SetActive(mayBeVisible);
            if (mayBeVisible)
            {
                float borderIzq, borderDer, borderArr, borderAba;
                mSlicedSprite.GetWorldBordersSizes(out borderIzq, out borderDer, out borderArr, out borderAba);


                // Layout starts inside the left border. For example, with borders of 0.1, two
                // icons 0.5 wide and a spacing of 0.05, the icon centres land at 0.35 and 0.9 and
                // the width becomes 1.25.
                float worldWidthUse = borderIzq;

                for (int i = 0; i < consumablesIcons.Length; i++)
                {
                    ConsumableIcon consumableUse = consumablesIcons[i];
                    Bounds consumableUseUntrimmedBounds = consumableUse.IconSize;

                    // The icon's centre goes half its width past the running edge; y and z stay as
                    // they were.
                    consumableUse.transform.localPosition = new Vector3(worldWidthUse + consumableUseUntrimmedBounds.extents.x, consumableUse.transform.localPosition.y, consumableUse.transform.localPosition.z);
                    worldWidthUse += consumableUseUntrimmedBounds.size.x;
                    // Spacing is added only between icons, never after the last one.
                    if (i < consumablesIcons.Length - 1)
                        worldWidthUse += GameConstants.SPACING_BETWEEN_CONSUMABLES;
                }

                worldWidthUse += borderDer;

                mSlicedSprite.SetWorldDimensionWidth(worldWidthUse);
            }


        }

        public ConsumableIcon GetConsumableButton(Consumables consumable)
        {
            // The indexer throws KeyNotFoundException for a type that had no child icon when Awake
            // ran.
            return mConsumablesIcons[consumable];
        }
    }
}
