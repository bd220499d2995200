/*
 * Carries the chapter shown by ChapterUnlockView and an optional action that the view invokes when
 * its removal effect starts; both are fixed at construction.
 */
using System;

using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Views {
	public class ChapterUnlockDatapack {
		private ChapterIdentification _mChapterIdentification;
		private Action _mOnCloseAction;
		
		public ChapterUnlockDatapack(ChapterIdentification chapterIdentification, Action onCloseAction) {
			_mChapterIdentification = chapterIdentification;
			_mOnCloseAction = onCloseAction;
		}
		
		public ChapterIdentification ChapterIdentification {
			get {
				return _mChapterIdentification;
			}
		}
		
		public Action OnCloseAction {
			get {
				return _mOnCloseAction;
			}
		}
	}
}
