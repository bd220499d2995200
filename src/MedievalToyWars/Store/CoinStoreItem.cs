/*
 * Describes a coin pack for the store, with a fixed name key, sprite id and an alias taken from
 * the ShopPackages enum name.
 */
using peldador.NewToyWars.Store;

namespace peldador.MedievalToyWars.Store
{
	public class CoinStoreItem : ISpriteItem
	{
		private string _mLocalizedNameKey;
		private int _mSpriteId;
		private string _mItemAlias;

		public CoinStoreItem(string localizedNameKey, int spriteId, ShopPackages shopPackage)
		{
			_mLocalizedNameKey = localizedNameKey;
			_mSpriteId = spriteId;
			// The enum's name becomes the alias; GemOfferCard uses it to find the CoinPackGood and
			// to match purchase results.
			_mItemAlias = shopPackage.ToString();
		}

		public string LocalizedNameKey
		{
			get
			{
				return _mLocalizedNameKey;
			}
		}

		public int SpriteId
		{
			get
			{
				return _mSpriteId;
			}
		}

		public string Alias
		{
			get
			{
				return _mItemAlias;
			}
		}
	}
}
