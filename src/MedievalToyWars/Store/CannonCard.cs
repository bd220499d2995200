/*
 * Specializes the skin card for cannons. It reads and writes the equipped cannon through
 * SkinCentral and asks SkinCentral whether a cannon is available. Names are localized from the
 * CANNONS section, the CANNON_PURCHASE_CONFIRMATION_TEXT key is used to confirm purchases, and the
 * Cannons tab opens when the store is launched from a card.
 */
using peldador.MedievalToyWars.Finance.Shopping.Durables;
using peldador.MedievalToyWars.Skins;

namespace peldador.MedievalToyWars.Store
{
    public class CannonCard : BaseSkinCard<CannonStoreItem, CannonUnlockGood>
    {
        protected override string LocalizedSession
        {
            get { return "CANNONS"; }
        }
        
        protected override string UsedSkinName
        {
            get { return SkinCentral.GetActualCannon(); }
            set { SkinCentral.SetActualCannon(value); }
        }

        protected override string BuyingConfirmationLocalizedKey
        {
            get { return "CANNON_PURCHASE_CONFIRMATION_TEXT"; }
        }

		protected override StoreTabs StoreTabToOpen
		{
			get { return StoreTabs.Cannons; }
		}

        protected override bool IsSkinAvailable(string skinAlias)
        {
            return SkinCentral.IsCannonAvailable(skinAlias);
        }
    }
}
