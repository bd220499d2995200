/*
 * Carries the text a king chat shows and the action for its OK button, both fixed at construction.
 */
using System;

using peldador.MedievalToyWars.Store;

namespace peldador.MedievalToyWars.Views {
	public class KingChatDatapack {
		private string _mText;
		private Action _mOkAction;
		
		public KingChatDatapack(string text, Action okAction) {
			_mText = text;
			_mOkAction = okAction;
		}
		
		public string Text {
			get {
				return _mText;
			}
		}
		
		public Action OkAction {
			get {
				return _mOkAction;
			}
		}
	}
}
