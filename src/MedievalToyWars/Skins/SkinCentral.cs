/*
 * Static facade over SaveManagerAdditions for the equipped and available cannon and hat skins. The
 * equip setters read the previous alias, save the new one, and then raise OnSkinEquip only if the
 * alias changed. The setters for availability only save.
 */
namespace peldador.MedievalToyWars.Skins
{
    public static class SkinCentral
    {
        public delegate void OnSkinEquipHandler(string skinAlias);
        /// <summary>
        /// Shared by cannons and hats. Handlers receive only the new alias, not which kind of skin
        /// changed.
        /// </summary>
        public static event OnSkinEquipHandler OnSkinEquip;
        
        public static string GetActualCannon()
        {
            return SaveManagerAdditions.GetActualCannon();
        }

        public static void SetActualCannon(string cannonName)
        {
            // Read before saving so that a change can be detected. For example, equipping "a"
            // while "a" is already equipped raises nothing.
            string actualCannon = GetActualCannon();
            
            SaveManagerAdditions.SetActualCannon(cannonName);

            // The event fires after saving, so a handler that calls GetActualCannon sees the new
            // alias.
            if (!actualCannon.Equals(cannonName) && OnSkinEquip != null)
            {
                OnSkinEquip(cannonName);
            }
        }

        public static bool IsCannonAvailable(string cannonName)
        {
            return SaveManagerAdditions.IsCannonAvailable(cannonName);
        }

        /// <summary>
        /// Changing availability never raises OnSkinEquip.
        /// </summary>
        public static void SetIsCannonAvailable(string cannonName, bool isAvailable)
        {
            SaveManagerAdditions.SetIsCannonAvailable(cannonName, isAvailable);
        }
        
        public static string GetActualHat()
        {
            return SaveManagerAdditions.GetActualHat();
        }

        public static void SetActualHat(string hatName)
        {
            string actualHat = GetActualHat();
            
            SaveManagerAdditions.SetActualHat(hatName);

            // Same rule as for cannons: the event is raised only when the saved hat alias actually
            // changes.
            if (!actualHat.Equals(hatName) && OnSkinEquip != null)
            {
                OnSkinEquip(hatName);
            }
        }

        public static bool IsHatAvailable(string hatName)
        {
            return SaveManagerAdditions.IsHatAvailable(hatName);
        }

        public static void SetIsHatAvailable(string hatName, bool isAvailable)
        {
            SaveManagerAdditions.SetIsHatAvailable(hatName, isAvailable);
        }
    }
}
