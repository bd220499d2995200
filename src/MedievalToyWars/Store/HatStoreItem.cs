/*
 * Store item for a hat skin, whose name key is the alias followed by "_HAT_NAME".
 */
namespace peldador.MedievalToyWars.Store
{
	public class HatStoreItem : SkinStoreItem
	{
		public HatStoreItem(string skinAlias, int spriteId) : base(skinAlias, spriteId)
		{
		}

		protected override string LocalizedNameKeyFormat
		{
			get
			{
				return "{0}_HAT_NAME";
			}
		}
	}
}
