/*
 * Makes a cannon skin purchasable under a store alias that appends "_Cannon" to its skin alias;
 * for example, "Iron" becomes "Iron_Cannon".
 */
using peldador.NewToyWars.Store;

namespace peldador.MedievalToyWars.Store
{
    public class BuyableCannonStoreItem : CannonStoreItem, IBuyableItem
    {
		private const string CANNON_ITEM_ALIAS_NAME_FORMAT = "{0}_Cannon";

        public BuyableCannonStoreItem(string cannonAlias, int spriteId) : base (cannonAlias, spriteId)
        {
        }

        public string StoreAlias
        {
            get { return string.Format(CANNON_ITEM_ALIAS_NAME_FORMAT, Alias); }
        }
    }
}
