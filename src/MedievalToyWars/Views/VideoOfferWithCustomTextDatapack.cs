/*
 * Adds a localization key and session to a video offer so its text can be customized. The cancel,
 * watch and coin pack values go to VideoOfferDatapack's constructor, which runs before the two
 * strings are stored.
 */
using System;

using peldador.MedievalToyWars.Finance.Shopping.Consumables;

namespace peldador.MedievalToyWars.Views {
	public class VideoOfferWithCustomTextDatapack : VideoOfferDatapack {
		private string _mLocalizedKey;
		private string _mLocalizedSession;
		
		public VideoOfferWithCustomTextDatapack(string localizedKey, string localizedSession, Action onCancelAction, Action onWatchVideo, CoinPackGood coinPackGood) : base(onCancelAction, onWatchVideo, coinPackGood) {
			_mLocalizedKey = localizedKey;
			_mLocalizedSession = localizedSession;
		}
		
		public string LocalizedKey {
			get {
				return _mLocalizedKey;
			}
		}
		
		public string LocalizedSession {
			get {
				return _mLocalizedSession;
			}
		}
	}
}
