/*
 * Shows one gem pack offer, which works in one of two modes. A BuyableCoinStoreItem is sold for
 * real money through the in-app purchase system, and any other item is earned by watching a
 * rewarded video. Awake sets up the price templates. InitializeInternal fills in the title,
 * quantity and optional free-gems line from the matching CoinPackGood, and it names the buy button
 * that RegisterInputs later looks up. ShowInternal subscribes to the global purchase event or the
 * video event, depending on the mode, and OnDestroy unsubscribes from the same one. Either success
 * path ends in the single callback given to RegisterInputs.
 */
using peldador.Ads;
using peldador.MedievalToyWars.Finance.Shopping.Consumables;
using peldador.NewToyWars.Destroyer;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Store;
using peldador.Purchasing;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using peldador.tk2d;
using System;
using UnityEngine;
using peldador.MedievalToyWars.Analytics;

namespace peldador.MedievalToyWars.Store
{
	public class GemOfferCard : BaseStoreItemView<CoinStoreItem>
	{
		/// <summary>
		/// Joins the rounded free-gem count and the localized free text, e.g. 5 and "FREE" give "5
		/// FREE".
		/// </summary>
		private const string FREE_GEMS_TEXT_FORMAT = "{0} {1}";
		private const string BUY_COIN_PACK_NAME_FORMAT = "BuyCoinPack_{0}";

		[SerializeField]
		private tk2dTextMesh _offerTitle;
		[SerializeField]
		private tk2dBaseSprite _offerArt;
		[SerializeField]
		private MultiplePositionsSetter _pricePositionSetter;
		[SerializeField]
		private tk2dTextMesh _offerQuantity;
		[SerializeField]
		private tk2dTextMesh _offerPrice;
		[SerializeField]
		private tk2dTextMesh _freeDiamondsInfo;
		[SerializeField]
		private GameObject _buyButton;
		
		private Action<GemOfferCard> mOnBuyAction;

		private BaseObjectDestroyMethod mObjectDestroyMethod;
		private TextMeshFormatTemplate mNoConnectionTemplate;
		private TextMeshFormatTemplate mRealPriceTemplate;
		private TextMeshFormatTemplate mFreeDiamondsTemplate;
		private ITextMesh mOfferPriceTextMesh;
		private ITextMesh mFreeDiamondsInfoTextMesh;

		/// <summary>
		/// Set only when this card actually started a video, because VideoResult is a shared event
		/// that fires for videos started elsewhere.
		/// </summary>
		private bool mIsWatchingVideo;

		private void Awake()
		{
			mObjectDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
			mObjectDestroyMethod.OnDestroy += OnDestroyWithDestroyer;
			mOfferPriceTextMesh = new Tk2dTextMeshContainer(_offerPrice);
			mNoConnectionTemplate = TextMeshFormatter.GetTemplate(mOfferPriceTextMesh);
			mNoConnectionTemplate.NumberOfLines = 2;
			mRealPriceTemplate = TextMeshFormatter.GetTemplate(mOfferPriceTextMesh);
			mRealPriceTemplate.NumberOfLines = 1;
			mFreeDiamondsInfoTextMesh = new Tk2dTextMeshContainer(_freeDiamondsInfo);
			mFreeDiamondsTemplate = TextMeshFormatter.GetTemplate(mFreeDiamondsInfoTextMesh);
		}

		private void OnPurchaseSuccessful(string itemIdentifier)
		{
			// Purchase results for every item arrive here, so only those matching this pack's
			// alias trigger the buy callback.
			if (StoreItem.Alias.Equals(itemIdentifier))
			{
				mOnBuyAction(this);
			}
		}

		private void OnVideoResult(object sender, AdsMediator.VideoResultEventArgs e)
		{
			if (mIsWatchingVideo)
			{
				// The flag is cleared on any result, so a failed or skipped video does not leave
				// the card waiting and no later result can grant the reward twice.
				mIsWatchingVideo = false;
				if (e.Success)
				{
					mOnBuyAction(this);
				}
			}
		}

		protected override void InitializeInternal(CoinStoreItem storeItem)
		{
			TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_offerTitle), 
				LocalizationManager.GetText("COIN_PACKS", StoreItem.LocalizedNameKey).ToUpperInvariant(), true);

			_offerArt.spriteId = storeItem.SpriteId;
			string offerIdentifier = storeItem.Alias;
			// The pack's quantity and free gems come from the CoinPackGood whose identifier equals
			// the item alias.
			CoinPackGood coinPackGood = ShoppingManager.SearchBuyableGood<CoinPackGood>(offerIdentifier);
			int quantity = coinPackGood.Quantity;
			TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_offerQuantity), quantity.ToString(), true);
			_buyButton.name = string.Format(BUY_COIN_PACK_NAME_FORMAT, offerIdentifier);

			bool hasFreeGems = coinPackGood.FreeGemsQuantity.HasValue;
			_freeDiamondsInfo.gameObject.SetActive(hasFreeGems);
			// Moves the price layout to the "WithFreeDiamonds" group when a free-gems line is
			// shown and to "Normal" otherwise.
			_pricePositionSetter.SetPositionsOfGroup(hasFreeGems ? "WithFreeDiamonds" : "Normal");
			if (hasFreeGems)
			{
				string freeText = LocalizationManager.GetText("INTERFACE", "FREE_TEXT").ToUpperInvariant();
				// The free-gem amount is rounded to a whole number, e.g. 4.6 becomes 5.
				string freeDiamondsText = string.Format(FREE_GEMS_TEXT_FORMAT, Mathf.RoundToInt(coinPackGood.FreeGemsQuantity.Value), freeText);
				TextMeshFormatter.FormatTextMeshFollowingTemplate(mFreeDiamondsInfoTextMesh, freeDiamondsText, mFreeDiamondsTemplate);
			}
        }

        public override void UpdateExternPrices()
		{
			string offerIdentifier = StoreItem.Alias;
			bool isNoConnectionText;
			string priceText = null;
			// Real-money packs show the store's localized price, or the NO_CONNECTION text when
			// that price is empty or null.
			if (StoreItem is BuyableCoinStoreItem)
			{
				string remotePriceText = InternalPurchaseManager.GetLocalizedItemPrice(offerIdentifier);
				if (string.IsNullOrEmpty(remotePriceText))
				{
					priceText = LocalizationManager.GetText("INTERFACE", "NO_CONNECTION_TEXT").ToUpperInvariant();
					isNoConnectionText = true;
				}
				else
				{
					priceText = remotePriceText;
					isNoConnectionText = false;
				}
			}
			else
			{
				priceText = LocalizationManager.GetText("INTERFACE", "WATCH_VIDEO_TEXT").ToUpperInvariant();
				// The watch-video label reuses the two-line template, like the no-connection text.
				isNoConnectionText = true;
			}
			TextMeshFormatter.FormatTextMeshFollowingTemplate(mOfferPriceTextMesh, priceText, isNoConnectionText ? mNoConnectionTemplate : mRealPriceTemplate);
		}

		protected override void ShowInternal()
		{
			if (StoreItem is BuyableCoinStoreItem)
			{
				PurchaseManager.PurchaseSuccessful += OnPurchaseSuccessful;
			}
			else
			{
				AdsMediator.Instance.VideoResult += OnVideoResult;
			}
		}

		public void RegisterInputs(IInputReceivable inputReceivable, Action<GemOfferCard> onBuyAction)
		{
			mOnBuyAction = onBuyAction;
			// The button name comes from InitializeInternal, so this must be called after the card
			// is initialized.
			inputReceivable.RegisterButtonAction(_buyButton.name, gameobject => { }, gameobject =>
			{
				if (StoreItem is BuyableCoinStoreItem)
				{
					InternalPurchaseManager.BeginPurchasing(StoreItem.Alias);
				}
				else
				{
					// The video reward is granted later in OnVideoResult. Analytics logs every
					// attempt, including those where no video could be shown.
					bool success = AdsManager.TryShowVideo();
					if (success)
					{
						mIsWatchingVideo = true;
					}
					AnalyticsController.LogEventWithParameters(new VideoWatchedOnTheStore(success));
				}
			});
		}

		private void OnDestroy()
		{
			// Unsubscribes from the same event that ShowInternal chose, based on the item type.
			if (StoreItem is BuyableCoinStoreItem)
			{
				PurchaseManager.PurchaseSuccessful -= OnPurchaseSuccessful;
			}
			else
			{
				AdsMediator.Instance.VideoResult -= OnVideoResult;
			}
		}

		private void OnDestroyWithDestroyer(BaseObjectDestroyMethod destroyer)
		{
			OnDestroy();
		}

		public override void Remove()
		{
			mObjectDestroyMethod.Destroy();
		}
	}
}
