/*
 * Runs one video-for-diamonds offer as a throwaway GameObject. Create makes it, then ShowReward or
 * ShowWhenCantPay opens the matching offer view and subscribes to ad video results. A successful
 * video opens a diamond reward view; when that closes, another video is offered if video and
 * internet are available, otherwise the flow ends. Close reports whether the user cancelled and
 * destroys the object, and OnDestroy unsubscribes. Each choice is logged with a mode-specific
 * analytics event carrying the offer count.
 */
using System;
using peldador.Ads;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Finance.Shopping.Consumables;
using peldador.NewToyWars.Finance.Shopping;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
	public class VideoRewardIntent : MonoBehaviour
	{
		private enum Mode
		{
			Reward,
			CantPay
		}

		/// <summary>
		/// Same identifier used for the shop lookup in Awake and for the StoreConfiguration lookup
		/// after a successful video.
		/// </summary>
		private string mCoinPackItemIdentifier;
		private string mItemToBuyId;
		private CoinPackGood mCoinPackToUse;
		/// <summary>
		/// Close calls this directly, so callers of the Show methods must pass a non-null onClose.
		/// </summary>
		private Action<bool> mOnCloseAction;
		/// <summary>
		/// Lets OnDestroy unsubscribe only when Show has subscribed.
		/// </summary>
		private bool mWasShown;
		/// <summary>
		/// After any successful video, a later failed video closes as not cancelled.
		/// </summary>
		private bool mWatchedAVideo;
		private IInputReceivable mParentLayer;
		/// <summary>
		/// Starts at 1 in Show and goes up each time another video is offered. Both analytics
		/// events report it.
		/// </summary>
		private int mQuestionNumber;
		/// <summary>
		/// Selects which analytics event BroadcastOfferedVideoEvent logs.
		/// </summary>
		private Mode mMode;

		public static VideoRewardIntent Create()
		{
			GameObject go = new GameObject(typeof(VideoRewardIntent).Name);
			return go.AddComponent<VideoRewardIntent>();
		}
		
		private void Awake()
		{
			mCoinPackItemIdentifier = GameConstants.SHOP_PACKAGE_TO_USE_IN_VIDEO_REWARD.ToString();
			mCoinPackToUse = ShoppingManager.SearchBuyableGood<CoinPackGood>(mCoinPackItemIdentifier);
		}

		/// <summary>
		/// Resets the per-offer state and subscribes to video results. The public Show methods then
		/// set the mode and open the view.
		/// </summary>
		private void Show(IInputReceivable parentLayer,Action<bool> onClose,Action onWatchVideo)
		{
			mQuestionNumber = 1;
			mParentLayer = parentLayer;
			mWasShown = true;
			mOnCloseAction = onClose;
			
			// Removed again in OnDestroy, guarded by mWasShown.
			AdsMediator.Instance.VideoResult += OnVideoResult;
		}

		public void ShowWhenCantPay(IInputReceivable parentLayer,string localizedKey,string localizedSession,string itemToBuyId,Action<bool> onClose,Action onWatchVideo)
		{
			Show(parentLayer,onClose,onWatchVideo);
			mItemToBuyId = itemToBuyId;
			mMode = Mode.CantPay;
			
			GameObject go = ViewLoader.Instance.LoadView(ViewsNames.VideoOfferView);
			// The watch callback runs the caller's onWatchVideo, if any, and logs the offer as
			// watched. Cancel goes to OnCancelVideoRewardView.
			LayerManager.Instance.AddLayerOnTop(go,true,new VideoOfferWithCustomTextDatapack(localizedKey,
			                                                                                 localizedSession,
			                                                                                 OnCancelVideoRewardView,
			                                                                                 () => 
			{
				if (onWatchVideo != null)
				{
					onWatchVideo();
				}
				
				BroadcastOfferedVideoEvent(true);
			},
			                                                                                 mCoinPackToUse));
		}
		
		public void ShowReward(IInputReceivable parentLayer,Action<bool> onClose,Action onWatchVideo)
		{
			Show(parentLayer,onClose,onWatchVideo);
			mMode = Mode.Reward;

			GameObject go = ViewLoader.Instance.LoadView(ViewsNames.VideoRewardView);
			LayerManager.Instance.AddLayerOnTop(go,true,new VideoOfferDatapack(OnCancelVideoRewardView,
			                                                                   () => 
			                                                                   {
																					if (onWatchVideo != null)
																					{
																						onWatchVideo();
																					}
																					
				                                                                    BroadcastOfferedVideoEvent(true);
			                                                                   },
			                                                                   mCoinPackToUse));
		}
		
		/// <summary>
		/// Cancelling from the offer view logs "not watched" and closes as cancelled.
		/// </summary>
		private void OnCancelVideoRewardView()
		{
			BroadcastOfferedVideoEvent(false);
			Close(true);
		}

		private void OnVideoResult(object sender,AdsMediator.VideoResultEventArgs e)
		{
			if (e.Success)
			{
				// Recorded before the reward view opens, so a failure on a later offer closes as
				// not cancelled.
				mWatchedAVideo = true;
				CoinStoreItem item = StoreConfiguration.COINS_ITEMS[mCoinPackItemIdentifier];
				DiamondRewardView view = ViewLoader.Instance.LoadView(ViewsNames.DiamondRewardView).GetComponent<DiamondRewardView>();
				view.OnClose += DiamondRewardViewOnClose;
				LayerManager.Instance.AddLayerOnTop(view.gameObject,true,new DiamondRewardDatapack(item,mCoinPackToUse.Quantity));
			}
			else
			{
				// Reports cancellation only if no video has succeeded yet. For example, first
				// video succeeds and the second fails, so Close(false).
				Close(!mWatchedAVideo);
			}
		}

		/// <summary>
		/// Used by the Yes button of the follow-up popup. On success it logs "watched"; if no video
		/// can be shown, the flow ends as not cancelled.
		/// </summary>
		private void WatchVideo()
		{
			bool success = AdsManager.TryShowVideo();
			
			if (success)
			{
				BroadcastOfferedVideoEvent(true);	
			}
			else
			{
				Close(false);
			}
		}

		private void Close(bool canceled)
		{
			// The callback runs before Destroy, while this component is still intact.
			mOnCloseAction(canceled);
			
			// Destroying the object triggers OnDestroy, which unsubscribes from video results.
			Destroy(gameObject);
		}
		
		private void DiamondRewardViewOnClose(DiamondRewardView diamondRewardView)
		{
			// A follow-up offer is made only when a video and internet are both available.
			// Otherwise the flow ends as not cancelled.
			if (AdsManager.IsVideoAndInternetAvailable())
			{
				// Raised before the popup, so the answer is logged with the new count. For
				// example, the first follow-up logs 2.
				mQuestionNumber++;
				GameObject view = ViewLoader.Instance.LoadView(ViewsNames.PopupView);
				LayerManager.Instance.AddLayerOnTop(view,true,new PopupDatapack(PopupType.TwoButtons,
				                                                               PopupSizes.Medium,
				                                                               LocalizationManager.GetText("INTERFACE","ANOTHER_VIDEO_AVAILABLE_TEXT"),
				                                                               new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE","NO_TEXT").ToUpperInvariant(),() =>
	                        {
	                            // No: remove the popup, end the flow as not cancelled and log "not
	                            // watched".
	                            LayerManager.Instance.RemoveLayer(view,false,true);
	                            Close(false);
						        BroadcastOfferedVideoEvent(false);
	                        },true),
				                                                               new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE","YES_TEXT").ToUpperInvariant(),() =>
				                                                                            {
	                                                                            // Yes: try the next video, then remove the popup.
	                                                                            WatchVideo();
	                                                                            LayerManager.Instance.RemoveLayer(view,false,true);
	                                                                },false)));
			}
			else
			{
				Close(false);	
			}
		}

		private void BroadcastOfferedVideoEvent(bool watchedVideo)
		{
			// Only these two modes exist; each logs its own event type.
			switch (mMode)
			{
				case Mode.CantPay:
					AnalyticsController.LogEventWithParameters(new VideoOfferedTryingToBuy(mQuestionNumber,watchedVideo,mItemToBuyId));
					break;
				case Mode.Reward:
					AnalyticsController.LogEventWithParameters(new VideoOfferedOnWin(mQuestionNumber,watchedVideo));
					break;
			}
			
		}

		private void OnDestroy()
		{
			if (mWasShown)
			{
				AdsMediator.Instance.VideoResult -= OnVideoResult;
			}
		}
	}
}
