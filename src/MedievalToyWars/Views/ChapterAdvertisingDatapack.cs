/*
 * An unchanging carrier handed to ChapterAdvertisingView. It holds the chapter to advertise, the
 * sell intent that is copied onto the chapter card, and a flag that chooses the message text.
 */
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Views {
	public class ChapterAdvertisingDatapack {
		private ChapterIdentification _mChapterIdentification;
		private SellChapterIntent _mSellChapterIntent;
		/// <summary>
		/// When true, ChapterAdvertisingView builds its king text key from
		/// CAMPAIGN_{0}_AD_AFTER_FREE instead of CAMPAIGN_{0}_ADVERTISING.
		/// </summary>
		private bool _mIsAfterFreeText;
		
		public ChapterAdvertisingDatapack(ChapterIdentification chapterIdentification, bool isAfterFreeText, SellChapterIntent sellChapterIntent) {
			_mChapterIdentification = chapterIdentification;
			_mIsAfterFreeText = isAfterFreeText;
			_mSellChapterIntent = sellChapterIntent;
		}
		
		public ChapterIdentification ChapterIdentification {
			get {
				return _mChapterIdentification;
			}
		}
		
		public bool IsAfterFreeText {
			get {
				return _mIsAfterFreeText;
			}
		}
		
		public SellChapterIntent SellIntent {
			get {
				return _mSellChapterIntent;
			}
		}
	}
}
