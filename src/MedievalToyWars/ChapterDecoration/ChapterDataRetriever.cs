/*
 * Derives per-chapter resource names, localization keys, a sprite id and a colour from a chapter's
 * numeric id. Most results are plain string formatting with the id zero-padded to two digits. The
 * sprite index comes from the chapter's store item, and the flag colour comes from a fixed table.
 */
using UnityEngine;
using peldador.MedievalToyWars.Store;
using peldador.NewToyWars.Levels.Identification;
namespace peldador.MedievalToyWars.ChapterDecoration
{
	public static class ChapterDataRetriever 
	{
		#region Constants
		/// <summary>
		/// D2 pads the id to two digits, e.g. chapter 3 gives "SpecificGuiElements_C03",
		/// "bg_coinC03" and "CHAPTER_03_NAME".
		/// </summary>
		private const string SPECIFIC_GUI_ELEMENTS_COLLECTION_NAME_FORMAT = "SpecificGuiElements_C{0:D2}";
		private const string COIN_BREAKING_ANIMATION_NAME_FORMAT = "C{0:D2}";
		/// <summary>
		/// Identical to the breaking format, so both animation getters return the same clip name,
		/// such as "C03".
		/// </summary>
		private const string COIN_SHINNING_ANIMATION_NAME_FORMAT = "C{0:D2}";
		private const string BG_COIN_NAME_FORMAT = "bg_coinC{0:D2}";
		private const string CHAPTER_LOCALIZED_KEY_FORMAT = "CHAPTER_{0:D2}_NAME";
		
		/// <summary>
		/// Indexed directly by chapter id, so this table covers ids 0 and 1 only.
		/// </summary>
		private static readonly Color[] FLAG_NUMBER_INDICATOR_COLOR_PER_CHAPTER = new Color[2] 
		{new Color(0.733333f, 0.145098f, 0), new Color(0.384313f, 0.184313f, 0.223529f)};
		#endregion
		
		#region Methods
		public static int GetArtworkSpriteIndex(ChapterIdentification chapterIdentification)
		{
			// Expects the chapter's store entry to be a BuyableChapterStoreItem; otherwise the as
			// cast yields null.
			BuyableChapterStoreItem chapterStoreItem = StoreConfiguration.CHAPTERS_ITEMS[chapterIdentification.ChapterId] as BuyableChapterStoreItem;
			return chapterStoreItem.SpriteId;
		}
		
		public static string GetSpecificGuiElementsCollectionName(this ChapterIdentification chapterIdentification)
		{
			return string.Format(SPECIFIC_GUI_ELEMENTS_COLLECTION_NAME_FORMAT, chapterIdentification.ChapterId);
		}
		
		public static string GetCoinBreakingAnimationName(ChapterIdentification chapterIdentification)
		{
			return string.Format(COIN_BREAKING_ANIMATION_NAME_FORMAT, chapterIdentification.ChapterId);
		}
				
		public static string GetCoinShinningAnimationName(ChapterIdentification chapterIdentification)
		{
			return string.Format(COIN_SHINNING_ANIMATION_NAME_FORMAT, chapterIdentification.ChapterId);
		}
				
		public static string GetCoinBackgroundName(ChapterIdentification chapterIdentification)
		{
			return string.Format(BG_COIN_NAME_FORMAT, chapterIdentification.ChapterId);
		}
		
		public static string GetLocalizedTitleKey(ChapterIdentification chapterIdentification)
		{
			return string.Format(CHAPTER_LOCALIZED_KEY_FORMAT, chapterIdentification.ChapterId);
		}
		
		public static Color GetFlagNumberIndicatorColor(ChapterIdentification chapterIdentification)
		{
			int index = chapterIdentification.ChapterId;
			return FLAG_NUMBER_INDICATOR_COLOR_PER_CHAPTER[index];
		}
		#endregion
	}
}
