/*
 * Displays one chapter in the store, either as a buyable card with prices and buy buttons or as a
 * "coming soon" card when the item is not a BuyableChapterStoreItem. Awake prepares the text
 * templates and hooks the destroyer, and InitializeInternal fills in the card and names the
 * buttons. RegisterInputs must run after InitializeInternal because it looks buttons up by those
 * names. A real-money purchase starts from a button, but its result arrives later through the
 * global PurchaseManager.PurchaseSuccessful event, which ShowInternal subscribes to. A gem
 * purchase is confirmed in a popup and completes through a callback. Both paths then refresh the
 * bought/unbought sections and log analytics.
 */
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.MedievalToyWars.Finance.Shopping.Durables;
using peldador.NewToyWars.Destroyer;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Store;
using peldador.Purchasing;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using peldador.tk2d;
using System;

using UnityEngine;
using peldador.MedievalToyWars.Views;

namespace peldador.MedievalToyWars.Store
{
	public class ChapterCard : BaseStoreItemView<ChapterStoreItem>
	{
		/// <summary>
		/// Name formats for the three buy buttons, filled with the chapter id; input registration
		/// finds buttons by these names.
		/// </summary>
		private const string BUY_WITH_CHAPTER_COINS = "BuyWithChapterCoins_{0}";
		private const string BUY_WITH_WORLD_CURRENCY = "BuyWithWorldCurrency_{0}";
		private const string BUY_WITH_GEMS = "BuyWithGems_{0}";

		private string _mStoreItemIdentifier;
		/// <summary>
		/// Nullable so OnDestroy can clear it; the SellIntent getter throws if it is read while
		/// unset.
		/// </summary>
		private SellChapterIntent? _mSellChapterIntent;
		private BaseObjectDestroyMethod mObjectDestroyMethod;

		[SerializeField]
		private GameObject _availableCard;
		[SerializeField]
		private tk2dTextMesh _availableCampaignNameTextMesh;
		[SerializeField]
		private tk2dBaseSprite _artSprite;
		[SerializeField]
		private tk2dBaseSprite _currency01Icon;
		[SerializeField]
		private tk2dTextMesh _currency1Quantity;
		[SerializeField]
		private tk2dTextMesh _currency2Quantity;
		[SerializeField]
		private tk2dTextMesh _currency3Quantity;
		[SerializeField]
		private tk2dTextMesh _unlockedTextMesh;
		[SerializeField]
		private GameObject _toBuySection;
		[SerializeField]
		private GameObject _buyedSection;
		[SerializeField]
		private GameObject _buyWithChapterCoinsButton;
		[SerializeField]
		private GameObject _buyWithWorldCurrencyButton;
		[SerializeField]
		private GameObject _buyWithGemsButton;
		[SerializeField]
		private GameObject _unavailableCard;
		[SerializeField]
		private tk2dTextMesh _unavailableCampaignNameTextMesh;
		[SerializeField]
		private tk2dBaseSprite _comingSoonArtwork;
		[SerializeField]
		private tk2dTextMesh _comingSoonText;

		/// <summary>
		/// Stored by RegisterInputs and invoked later from OnPurchaseSuccessful, because real-money
		/// results arrive asynchronously.
		/// </summary>
		private Action<ChapterCard> mOnItemPurchaseWithMoney;

		private ITextMesh mRealPriceTextMesh;
		private TextMeshFormatTemplate mRealPriceTemplate;
		private TextMeshFormatTemplate mNoConnectionTemplate;

		/// <summary>
		/// True only when the card sits somewhere under a StoreView in the hierarchy; the gem
		/// purchase passes its negation on.
		/// </summary>
		private bool IsInStore
		{
			get
			{
				StoreView storeView = GetComponentInParent<StoreView>();
				return storeView != null;
			}
		}

		public BuyableChapterStoreItem BuyableStoreItem
		{
			get
			{
				BuyableChapterStoreItem buyableChapterStoreItem = StoreItem as BuyableChapterStoreItem;
				return buyableChapterStoreItem;
			}
		}

		/// <summary>
		/// True only for a buyable chapter whose UnlockCampaignGood has not yet been bought; a
		/// non-buyable chapter gives false.
		/// </summary>
		public bool IsSelling
		{
			get
			{
				BuyableChapterStoreItem buyableChapterStoreItem = BuyableStoreItem;
				if (buyableChapterStoreItem != null)
				{
					string identifier = buyableChapterStoreItem.StoreAlias;
					UnlockCampaignGood unlockCampaignGood = ShoppingManager.SearchBuyableGood<UnlockCampaignGood>(identifier);
					return !ShoppingManager.IsDurableGoodBuyed(unlockCampaignGood);
				}
				return false;
			}
		}

		/// <summary>
		/// Must be assigned before any purchase completes, because both analytics events read it
		/// through .Value.
		/// </summary>
		public SellChapterIntent SellIntent
		{
			get
			{
				return _mSellChapterIntent.Value;
			}
			set
			{
				_mSellChapterIntent = value;
			}
		}

		private void Awake()
		{
			// The "unlocked" label is static, so it is formatted once here rather than on every
			// Initialize.
			TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_unlockedTextMesh), LocalizationManager.GetText("INTERFACE", "UNLOCKED_TEXT").ToUpperInvariant(), true);

			mRealPriceTextMesh = new Tk2dTextMeshContainer(_currency2Quantity);
			// Two templates share the same price mesh: a one-line one for a real price and a
			// two-line one for the longer no-connection message.
			mRealPriceTemplate = TextMeshFormatter.GetTemplate(mRealPriceTextMesh);
			mRealPriceTemplate.NumberOfLines = 1;
			mNoConnectionTemplate = TextMeshFormatter.GetTemplate(mRealPriceTextMesh);
			mNoConnectionTemplate.NumberOfLines = 2;
			mObjectDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
			// Lets cleanup run when the object is removed through its destroyer component (see
			// Remove), not only through Unity's OnDestroy.
			mObjectDestroyMethod.OnDestroy += OnDestroyWithDestroyer;
		}

		protected override void InitializeInternal(ChapterStoreItem storeItem)
		{
			string localizedName = LocalizationManager.GetText("CAMPAIGNS", StoreItem.LocalizedNameKey).ToUpperInvariant();
			BuyableChapterStoreItem buyableChapterStoreItem = BuyableStoreItem;
			// Exactly one of the two card variants is active, chosen by whether the item can be
			// bought.
			_availableCard.SetActive(buyableChapterStoreItem != null);
			_unavailableCard.SetActive(!_availableCard.activeSelf);

			if (buyableChapterStoreItem != null)
			{
				TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_availableCampaignNameTextMesh), localizedName, true);
				string storeAlias = buyableChapterStoreItem.StoreAlias;
				_artSprite.SetSprite(StoreItem.SpriteId);
				Price price = storeAlias.GetNonGemPrice();
				_currency01Icon.SetSprite(price.CurrencyAlias.GetIconAlias());
				_currency1Quantity.color = price.CurrencyAlias.GetCurrency().GetTextColor();
				// Prices are rounded to whole numbers for display, e.g. an amount of 149.6 shows
				// as "150".
				int nonDiamondPriceAmount = Mathf.RoundToInt(price.Amount);
				int diamondsPriceAmount = Mathf.RoundToInt(storeAlias.GetPriceInDiamonds().Amount);
				TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_currency1Quantity), nonDiamondPriceAmount.ToString(), true);
				TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_currency3Quantity), diamondsPriceAmount.ToString(), true);
				// A chapter id of 3 gives the names "BuyWithChapterCoins_3",
				// "BuyWithWorldCurrency_3" and "BuyWithGems_3", which keeps buttons from different
				// cards distinct.
				_buyWithChapterCoinsButton.name = string.Format(BUY_WITH_CHAPTER_COINS, StoreItem.ChapterIdentification.ChapterId);
				_buyWithWorldCurrencyButton.name = string.Format(BUY_WITH_WORLD_CURRENCY, StoreItem.ChapterIdentification.ChapterId);
				_buyWithGemsButton.name = string.Format(BUY_WITH_GEMS, StoreItem.ChapterIdentification.ChapterId);
			}
			else
			{
				_comingSoonArtwork.SetSprite(StoreItem.SpriteId);
				TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_unavailableCampaignNameTextMesh), localizedName, true);
				TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_comingSoonText), LocalizationManager.GetText("INTERFACE", "COMING_SOON_TEXT").ToUpperInvariant(), true);
			}
		}

		public override void UpdateExternPrices()
		{
			BuyableChapterStoreItem buyableChapterStoreItem = BuyableStoreItem;
			if (buyableChapterStoreItem != null)
			{
				string storeAlias = buyableChapterStoreItem.StoreAlias;
				bool isNoConnectionText = false;
				// An empty or null localized price is treated as no store connection and replaced
				// by the NO_CONNECTION text with the two-line template.
				string priceText = InternalPurchaseManager.GetLocalizedItemPrice(storeAlias);
				if (string.IsNullOrEmpty(priceText))
				{
					isNoConnectionText = true;
					priceText = LocalizationManager.GetText("INTERFACE", "NO_CONNECTION_TEXT").ToUpperInvariant();
				}
				TextMeshFormatter.FormatTextMeshFollowingTemplate(mRealPriceTextMesh, priceText, isNoConnectionText ? mNoConnectionTemplate : mRealPriceTemplate);
			}
		}

		protected override void ShowInternal()
		{
			// Only buyable chapters listen for purchase results; OnDestroy unsubscribes under the
			// same condition.
			if (BuyableStoreItem != null)
			{
				PurchaseManager.PurchaseSuccessful += OnPurchaseSuccessful;
			}
			CheckUsageState();
		}

		/// <summary>
		/// Shows the buy section while the chapter is still for sale and the bought section
		/// otherwise; it is called again after every successful purchase.
		/// </summary>
		public void CheckUsageState()
		{
			bool isSelling = IsSelling;
			_toBuySection.SetActive(isSelling);
			_buyedSection.SetActive(!isSelling);
		}

		public void RegisterInputs(IInputReceivable inputReceivable, Action<ChapterCard> onItemPurchaseWithMoney, Action<ChapterCard> onItemPurchaseWithDiamonds)
		{
			mOnItemPurchaseWithMoney = onItemPurchaseWithMoney;
			inputReceivable.RegisterButtonAction(_buyWithWorldCurrencyButton.name, gameobject => { }, gameobject =>
			{
				// Starts a real-money purchase; completion comes back through
				// OnPurchaseSuccessful, not through this handler.
				InternalPurchaseManager.BeginPurchasing(BuyableStoreItem.StoreAlias);
			});
			inputReceivable.RegisterButtonAction(_buyWithGemsButton.name, gameobject => { }, gameobject =>
			{
				GameObject popupView = ViewLoader.Instance.LoadView(ViewsNames.PopupView);
				// Gem purchases first ask for confirmation in a two-button popup titled with the
				// chapter's localized name.
				LayerManager.Instance.AddLayerOnTop(popupView, true, new PopupDatapack(PopupType.TwoButtons, PopupSizes.Medium,
					string.Format(LocalizationManager.GetText("INTERFACE", "CAMPAIGN_PURCHASE_CONFIRMATION"), LocalizationManager.GetText("CAMPAIGNS", ChapterDataRetriever.GetLocalizedTitleKey(StoreItem.ChapterIdentification))),
					new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE", "NO_TEXT").ToUpperInvariant(), () =>
					{
						LayerManager.Instance.RemoveLayer(popupView, false, true);
					}, true),
					new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE", "YES_TEXT").ToUpperInvariant(), () =>
					{
						// The success callback plays a sound, notifies the caller, refreshes the
						// sections and logs the current Stars and Amethysts balances, rounded. The
						// failure callback opens an insufficient-gems popup.
						ShoppingManagerExtensions.TryBuyItWithDiamonds(GetComponentInParent<IInputReceivable>(), BuyableStoreItem.StoreAlias, true, !IsInStore, () =>
						{
							SoundController.PlayBoughtSound();
							onItemPurchaseWithDiamonds(this);
							CheckUsageState();
							AnalyticsController.LogEventWithParameters(new UnlockedCampaignWithDiamonds(StoreItem.ChapterIdentification, SellIntent, Mathf.RoundToInt(CurrencyManager.Instance.GetValue(TypeOfCurrencies.Stars.ToString())), Mathf.RoundToInt(CurrencyManager.Instance.GetValue(TypeOfCurrencies.Amethysts.ToString()))));
						}, () =>
						{
							GameObject insuficientGemsPopup = ViewLoader.Instance.LoadView(ViewsNames.PopupView);
							LayerManager.Instance.AddLayerOnTop(insuficientGemsPopup, true, new PopupDatapack(PopupType.SimpleMessage, PopupSizes.Tiny, LocalizationManager.GetText("INTERFACE", "INSUFICIENT_GEMS_TEXT")));
						});
						// The confirmation popup is removed right after the purchase attempt,
						// whatever its outcome.
						LayerManager.Instance.RemoveLayer(popupView, false, true);
					}, false)));
			});
		}

		private void OnPurchaseSuccessful(string itemIdentifier)
		{

			// PurchaseSuccessful is raised for every purchase, so results for other items are
			// filtered out by comparing store aliases.
			if (itemIdentifier.Equals(BuyableStoreItem.StoreAlias))
			{
				mOnItemPurchaseWithMoney(this);
				CheckUsageState();
				AnalyticsController.LogEventWithParameters(new UnlockedCampaignWithInApp(StoreItem.ChapterIdentification, SellIntent, 
					Mathf.RoundToInt(CurrencyManager.Instance.GetValue(TypeOfCurrencies.Stars.ToString())),
					Mathf.RoundToInt(CurrencyManager.Instance.GetValue(TypeOfCurrencies.Amethysts.ToString()))));
            }
        }

		private void OnDestroy()
		{
			if (BuyableStoreItem != null)
			{
				PurchaseManager.PurchaseSuccessful -= OnPurchaseSuccessful;
			}
			// Clears the intent so SellIntent cannot be read again without a fresh assignment.
			_mSellChapterIntent = null;
		}

		private void OnDestroyWithDestroyer(BaseObjectDestroyMethod destroyer)
		{
			// Runs the same cleanup when the destroyer component raises the OnDestroy event hooked
			// in Awake.
			OnDestroy();
		}

		public override void Remove()
		{
			mObjectDestroyMethod.Destroy();
		}
	}
}
