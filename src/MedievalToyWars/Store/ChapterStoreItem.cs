/*
 * Describes a chapter for the store. Its alias is the chapter identification as a string, and its
 * localized name key is looked up by ChapterDataRetriever from that identification.
 */
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Store;

namespace peldador.MedievalToyWars.Store
{
	public class ChapterStoreItem : IStoreItem
	{
		private ChapterIdentification _mChapterIdentification;
		private int _mSpriteId;

		public ChapterStoreItem(ChapterIdentification chapterIdentification, int spriteId)
		{
			_mChapterIdentification = chapterIdentification;
			_mSpriteId = spriteId;
		}

		public ChapterIdentification ChapterIdentification
		{
			get
			{
				return _mChapterIdentification;
			}
		}

		public string LocalizedNameKey
		{
			get
			{
				return ChapterDataRetriever.GetLocalizedTitleKey(ChapterIdentification);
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
				// The alias is recomputed on every read from ChapterIdentification.ToString().
				return ChapterIdentification.ToString();
			}
		}
	}
}
