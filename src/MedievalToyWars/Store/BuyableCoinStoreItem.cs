/*
 * Marks a coin package as buyable, with its existing alias used unchanged as the store alias for
 * price and purchase lookups.
 */
using peldador.MedievalToyWars.Finance;
using peldador.NewToyWars.Store;

namespace peldador.MedievalToyWars.Store
{
    public class BuyableCoinStoreItem : CoinStoreItem, IBuyableItem
    {
        public BuyableCoinStoreItem(string localizedNameKey, int spriteId, ShopPackages shopPackage)
            : base (localizedNameKey, spriteId, shopPackage)
        {
        }

        public string StoreAlias
        {
            get { return Alias; }
        }
    }

}
