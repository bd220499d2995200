/*
 * Base for skin store items. It holds the skin alias and sprite id, and builds the localized name
 * key by filling the subclass's format with the alias.
 */
using peldador.NewToyWars.Store;

namespace peldador.MedievalToyWars.Store
{
	public abstract class SkinStoreItem : ISpriteItem
	{
		private string _mSkinAlias;
		private int _mSpriteId;

		public SkinStoreItem(string skinAlias, int spriteId)
		{
			_mSkinAlias = skinAlias;
			_mSpriteId = spriteId;
		}

		protected abstract string LocalizedNameKeyFormat { get; }

		public string Alias
		{
			get
			{
				return _mSkinAlias;
			}
		}

		public string LocalizedNameKey
		{
			get
			{
				// For example, HatStoreItem's format "{0}_HAT_NAME" with alias "KNIGHT" gives
				// "KNIGHT_HAT_NAME".
				return string.Format(LocalizedNameKeyFormat, Alias);
			}
		}

		public int SpriteId
		{
			get
			{
				return _mSpriteId;
			}
		}
	}
}
