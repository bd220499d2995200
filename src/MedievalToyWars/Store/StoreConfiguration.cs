/*
 * Builds the static store catalogues for chapters, gem packages, hats and cannons. Each catalogue
 * is a dictionary keyed by id or name, plus a PoolManagerStoreBuilder made from the same item
 * instances. The chapter and coin tables come from field initializers. The hat and cannon tables
 * are built in the static constructor, which reads each name's store sprite id from HatsDatabase
 * or CannonsDatabase. Initialize has an empty body, but calling it runs the static constructor, so
 * both skin databases must be ready the first time this class is touched.
 */
using System;
using System.Collections.Generic;
using peldador.MedievalToyWars.Databases;
using peldador.MedievalToyWars.Skins;
using peldador.Utils;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Store
{
	public static class StoreConfiguration
	{
		/// <summary>
		/// Keyed by chapter number. Only chapter 1 is a BuyableChapterStoreItem; chapters 2 and 3
		/// use the base ChapterStoreItem.
		/// </summary>
		public static readonly Dictionary<int, ChapterStoreItem> CHAPTERS_ITEMS = new Dictionary<int, ChapterStoreItem> {
			{ 1, new BuyableChapterStoreItem(new ChapterIdentification(1), 0)},
			{ 2, new ChapterStoreItem(new ChapterIdentification(2), 1)},
			{ 3, new ChapterStoreItem(new ChapterIdentification(3), 2)},
		};

		/// <summary>
		/// Keys are the ShopPackages names as strings, so look entries up with
		/// ShopPackages.X.ToString(). FreeGems is the only entry that is not a
		/// BuyableCoinStoreItem.
		/// </summary>
		public static readonly Dictionary<string, CoinStoreItem> COINS_ITEMS = new Dictionary<string, CoinStoreItem>
		{
			{ ShopPackages.FreeGems.ToString(), new CoinStoreItem("FREE_GEMS_NAME", 24, ShopPackages.FreeGems) },
			{ ShopPackages.PileOfGems.ToString(), new BuyableCoinStoreItem("PILE_OF_GEMS_NAME", 21, ShopPackages.PileOfGems) },
			{ ShopPackages.SackOfGems.ToString(), new BuyableCoinStoreItem("SACK_OF_GEMS_NAME", 20, ShopPackages.SackOfGems) },
			{ ShopPackages.BoxOfGems.ToString(), new BuyableCoinStoreItem("BOX_OF_GEMS_NAME", 22, ShopPackages.BoxOfGems) },
			{ ShopPackages.ChestOfGems.ToString(), new BuyableCoinStoreItem("CHEST_OF_GEMS_NAME", 23, ShopPackages.ChestOfGems) },
		};

		public static readonly Dictionary<string, HatStoreItem> HATS_ITEMS;

		/// <summary>
		/// Static field initializers run in textual order and before the static constructor body,
		/// so CHAPTERS_ITEMS and COINS_ITEMS are already filled when these builders are created.
		/// </summary>
		public static readonly PoolManagerStoreBuilder<ChapterStoreItem,ChapterCard> CHAPTER_STORE_BUILDER = new PoolManagerStoreBuilder<ChapterStoreItem,ChapterCard>(CHAPTERS_ITEMS.Values.ToArray());
		public static readonly PoolManagerStoreBuilder<CoinStoreItem,GemOfferCard> COIN_STORE_BUILDER = new PoolManagerStoreBuilder<CoinStoreItem,GemOfferCard>(COINS_ITEMS.Values.ToArray());

		public static readonly PoolManagerStoreBuilder<HatStoreItem,HatCard> HAT_STORE_BUILDER;

		public static readonly Dictionary<string, CannonStoreItem> CANNONS_ITEMS;
		public static readonly PoolManagerStoreBuilder<CannonStoreItem,CannonCard> CANNON_STORE_BUILDER;

		static StoreConfiguration()
		{
			// The order of this array is the order items reach HAT_STORE_BUILDER. Every name must
			// have an entry in HatsDatabase.Instance.Entries, or the type initializer fails.
			string[] hatNames = new string[] { "NORMAL", "CENTURIAN", "SARACEN", "FULL_PLATE", "CHINESE", "GUARDIAN", "ORCISH", "SPARTAN", "TEMPLAR", "SAMURAI", "PALADIN", "DWARVEN" };

			HATS_ITEMS = new Dictionary<string, HatStoreItem>();
			List<HatStoreItem> items = new List<HatStoreItem>();
			
			for (int i = 0; i < hatNames.Length; i++)
			{
				string hatName = hatNames[i];

				HatSkin skin = HatsDatabase.Instance.Entries[hatName];
				HatStoreItem hatItem;
				// NORMAL is the default hat and gets the plain, non-buyable item; every other hat
				// is buyable.
				if (hatName.Equals("NORMAL"))
					hatItem = new HatStoreItem(hatName,skin.StoreSpriteId);
				else
					hatItem = new BuyableHatStoreItem(hatName,skin.StoreSpriteId);

				// Add throws on a duplicate name, so each entry in hatNames must be unique.
				HATS_ITEMS.Add(hatName, hatItem);
				// The list keeps array order for the builder, and the dictionary serves lookups by
				// name; both hold the same instances.
				items.Add(hatItem);
			}
			HAT_STORE_BUILDER = new PoolManagerStoreBuilder<HatStoreItem, HatCard>(items.ToArray());

			// Same pattern as the hats. NORMAL is the non-buyable default, the rest are buyable,
			// and each name must appear only once and must exist in CannonsDatabase.
			string[] cannonNames = new string[] { "NORMAL", "VICTORIAN", "ARABIC", "PRUSSIAN", "CHINESE", "LEGENDARY", "EPIC" };

			CANNONS_ITEMS = new Dictionary<string, CannonStoreItem>();
			List<CannonStoreItem> cannonItems = new List<CannonStoreItem>();
			
			for (int i = 0; i < cannonNames.Length; i++)
			{
				string cannonName = cannonNames[i];

				CannonSkin skin = CannonsDatabase.Instance.Entries[cannonName];
				CannonStoreItem cannonItem;
				if (cannonName.Equals("NORMAL"))
					cannonItem = new CannonStoreItem(cannonName,skin.StoreSpriteId);
				else
					cannonItem = new BuyableCannonStoreItem(cannonName,skin.StoreSpriteId);

				CANNONS_ITEMS.Add(cannonName, cannonItem);
				cannonItems.Add(cannonItem);
			}
			CANNON_STORE_BUILDER = new PoolManagerStoreBuilder<CannonStoreItem, CannonCard>(cannonItems.ToArray());
		}
		public static void Initialize(){}
	}
}
