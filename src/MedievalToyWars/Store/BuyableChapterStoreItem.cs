/*
 * Makes a chapter purchasable under a store alias built from its chapter id padded to two digits,
 * so chapter 3 gives "Campaign03". It also exposes the inherited sprite id explicitly through
 * ISpriteItem.
 */
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Store;

namespace peldador.MedievalToyWars.Store
{
    public class BuyableChapterStoreItem : ChapterStoreItem, IBuyableItem, ISpriteItem
    {
		private const string CHAPTER_SHOP_PACKAGE_NAME_FORMAT = "Campaign{0:D2}";

        public BuyableChapterStoreItem(ChapterIdentification chapterIdentification, int spriteId)
            : base(chapterIdentification, spriteId)
        {
        }

        public string StoreAlias
        {
            get { return string.Format(CHAPTER_SHOP_PACKAGE_NAME_FORMAT, ChapterIdentification.ChapterId); }
        }

        int ISpriteItem.SpriteId
        {
            get { return SpriteId; }
        }
    }
}
