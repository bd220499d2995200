/*
 * Sets this object's sprite to the equipped hat's sprite id once, in Awake. It uses the alias
 * saved through SkinCentral and the hats database.
 */
using peldador.MedievalToyWars.Databases;
using UnityEngine;

namespace peldador.MedievalToyWars.Skins
{
    [RequireComponent(typeof(tk2dBaseSprite))]
    [DisallowMultipleComponent]
    public class HatReceiver : MonoBehaviour
    {
        private tk2dBaseSprite mSprite;

        private void Awake()
        {
            // Cached before SetHat runs, because SetHat writes through this reference.
            mSprite = GetComponent<tk2dBaseSprite>();

            string hatAlias = SkinCentral.GetActualHat();
            SetHat(hatAlias);
        }

        private void SetHat(string hatAlias)
        {
            var hatSkin = HatsDatabase.Instance.Entries[hatAlias];
            mSprite.spriteId = hatSkin.SpriteId;
        }
    }
}
