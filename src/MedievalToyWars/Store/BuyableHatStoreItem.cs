/*
 * Makes a hat skin purchasable under a store alias that appends "_Hat" to its skin alias; for
 * example, "Crown" becomes "Crown_Hat".
 */
using peldador.NewToyWars.Store;

namespace peldador.MedievalToyWars.Store
{
    public class BuyableHatStoreItem : HatStoreItem, IBuyableItem
    {
		private const string HAT_ITEM_ALIAS_NAME_FORMAT = "{0}_Hat";

        public BuyableHatStoreItem(string hatAlias, int spriteId) : base (hatAlias, spriteId)
        {
        }

        public string StoreAlias
        {
            get { return string.Format(HAT_ITEM_ALIAS_NAME_FORMAT, Alias); }
        }
    }
}
