/*
 * Carries the two outcomes of a video offer, a cancel action and a watch-video action, plus the
 * coin pack good on offer. VideoOfferWithCustomTextDatapack extends it with custom text.
 */
using System;

using peldador.MedievalToyWars.Finance.Shopping.Consumables;

namespace peldador.MedievalToyWars.Views {
	public class VideoOfferDatapack {
		private Action _mOnCancelAction;
		private Action _mOnWatchVideo;
		private CoinPackGood _mCoinPackGood;
		
		public VideoOfferDatapack(Action onCancelAction, Action onWatchVideo, CoinPackGood coinPackGood) {
			_mOnCancelAction = onCancelAction;
			_mOnWatchVideo = onWatchVideo;
			_mCoinPackGood = coinPackGood;
		}
		
		public Action OnCancelAction {
			get {
				return _mOnCancelAction;
			}
		}
		
		public Action OnWatchVideo {
			get {
				return _mOnWatchVideo;
			}
		}
		
		public CoinPackGood CoinPackGood {
			get {
				return _mCoinPackGood;
			}
		}
	}
}
