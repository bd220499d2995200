/*
 * On Start, reads the equipped cannon alias from SkinCentral and looks it up in the cannons
 * database. It then applies the skin's base sprite, bomb exit offset and turret position to this
 * object and its Cannon.
 */
using peldador.NewToyWars.Levels.Elements;
using UnityEngine;

namespace peldador.MedievalToyWars.Skins
{
    [RequireComponent(typeof(Cannon))]
    [DisallowMultipleComponent]
    public class CannonSkinReceiver : MonoBehaviour
    {
        [SerializeField] private tk2dBaseSprite _base;
        [SerializeField] private Transform _turretTransform;
        
        void Start()
        {
            string actualCannonSkin = SkinCentral.GetActualCannon();
            // The saved alias is used directly as the key into the database entries.
            var cannonSkin = Databases.CannonsDatabase.Instance.Entries[actualCannonSkin];
            _base.spriteId = cannonSkin.BaseSpriteId;

            var cannon = GetComponent<Cannon>();
            cannon.BombExitOffset = cannonSkin.BombExitOffset;

            // Only x and y come from the skin, and the turret's current z is kept.
            _turretTransform.transform.localPosition = new Vector3(cannonSkin.TurretOffset.x, cannonSkin.TurretOffset.y, _turretTransform.transform.localPosition.z);
        }
    }
}
