/*
 * Carries a king chat that also shows an image. The title and the message each come as a session
 * and key pair, matching the two-argument LocalizationManager.GetText calls used by the views,
 * together with a sprite index and separate OK and close actions. All seven values are set in the
 * constructor and only read through properties.
 */
using System;


namespace peldador.MedievalToyWars.Views {
	public class KingChatWithImageDatapack {
		private string _mLocalizedSessionTitle;
		private string _mLocalizedKeyTitle;
		private string _mLocalizedSessionMessage;
		private string _mLocalizedKeyMessage;
		private int _mMapOnlyArtorkSpriteIndex;
		private Action _mOkAction;
		private Action _mCloseAction;
		
		public KingChatWithImageDatapack(string localizedSessionTitle, string localizedKeyTitle, string localizedSessionMessage, string localizedKeyMessage, int mapOnlyArtworkSpriteIndex, Action okAction, Action closeAction) {
			_mLocalizedSessionTitle = localizedSessionTitle;
			_mLocalizedKeyTitle = localizedKeyTitle;
			_mLocalizedSessionMessage = localizedSessionMessage;
			_mLocalizedKeyMessage = localizedKeyMessage;
			_mMapOnlyArtorkSpriteIndex = mapOnlyArtworkSpriteIndex;
			_mOkAction = okAction;
			_mCloseAction = closeAction;
		}
		
		public string LocalizedSessionTitle {
			get {
				return _mLocalizedSessionTitle;
			}
		}
		
		public string LocalizedKeyTitle {
			get {
				return _mLocalizedKeyTitle;
			}
		}
		
		public string LocalizedSessionMessage {
			get {
				return _mLocalizedSessionMessage;
			}
		}
		
		public string LocalizedKeyMessage {
			get {
				return _mLocalizedKeyMessage;
			}
		}
		
		/// <summary>
		/// Returns the value passed as mapOnlyArtworkSpriteIndex unchanged; it is a plain int with
		/// no range check here.
		/// </summary>
		public int MapOnlyArtworkSpriteIndex {
			get {
				return _mMapOnlyArtorkSpriteIndex;
			}
		}
		
		public Action OkAction {
			get {
				return _mOkAction;
			}
		}
		
		public Action CloseAction {
			get {
				return _mCloseAction;
			}
		}
	}
}
