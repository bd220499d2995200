/*
 * Adapts the generic skin card to hats. It supplies the "HATS" localization section, reads and
 * writes the current hat through SkinCentral, checks hat availability, and gives the purchase
 * confirmation key and the Hats store tab.
 */
using peldador.MedievalToyWars.Finance.Shopping.Durables;
using peldador.MedievalToyWars.Skins;

namespace peldador.MedievalToyWars.Store
{
	public class HatCard : BaseSkinCard<HatStoreItem, HatUnlockGood>
	{
		protected override string LocalizedSession
		{
			get
			{
				return "HATS";
			}
		}

		protected override string UsedSkinName
		{
			get
			{
				// The setter changes the hat currently in use, not just the card's display.
				return SkinCentral.GetActualHat();
			}
			set
			{
				SkinCentral.SetActualHat(value);
			}
		}

		protected override bool IsSkinAvailable(string skinAlias)
		{ 
			return SkinCentral.IsHatAvailable(skinAlias);
		}

		protected override string BuyingConfirmationLocalizedKey
		{
			get
			{
				return "HAT_PURCHASE_CONFIRMATION_TEXT";
			}
		}

		protected override StoreTabs StoreTabToOpen
		{
			get
			{
				return StoreTabs.Hats;
			}
		}
	}
}
