/*
 * Base for video offer dialogs. The data pack must be a VideoOfferDatapack; it supplies the cancel
 * and watch callbacks and the diamond reward quantity passed to the subclass. Cancel closes the
 * layer and then runs its callback, while WatchVideo runs its callback first, asks AdsManager to
 * show a video, and then closes.
 */
using System;
using peldador.MedievalToyWars.Finance;
using peldador.Utils.LayerSystem;

namespace peldador.MedievalToyWars.Views
{
	public abstract class BaseVideoOfferView : IInputReceivable
	{
		private Action mOnCancelAction;
		private Action mOnWatchVideo;

		protected void Close()
		{
			LayerManager.Instance.RemoveLayer(gameObject, false, true);
		}

		protected void Cancel()
		{
			Close();
			if (mOnCancelAction != null)
				mOnCancelAction();
		}

		protected void WatchVideo()
		{
			if (mOnWatchVideo != null)
				mOnWatchVideo();

			AdsManager.TryShowVideo();
			Close();
		}

		public override void OnDataPackReceived(object dataPack)
		{
			VideoOfferDatapack videoDatapack = (VideoOfferDatapack)dataPack;
			mOnCancelAction = videoDatapack.OnCancelAction;
			mOnWatchVideo = videoDatapack.OnWatchVideo;

			SetDiamondRewardQuantity(videoDatapack.CoinPackGood.Quantity);
		}

		protected abstract void SetDiamondRewardQuantity(int quantity);
	}
}
