namespace peldador.Purchasing.Unibill
{
	/// <summary>
	/// Purchase plugin over the Unibill billing library, which sells the items listed here by the
	/// same ids the shop uses for them.
	/// </summary>
	public class UnibillPurchasePlugin : IPurchasePlugin
	{
		/// <summary>
		/// The shop packages sold for money: the gem packs and the first paid chapter.
		/// </summary>
		private static readonly string[] IN_APP_ITEMS = new string[] { "PileOfGems", "SackOfGems", "BoxOfGems", "ChestOfGems", "Campaign01" };

		public event PurchaseItemHandler PurchaseSuccessful;
		public event PurchaseItemHandler PurchaseFailed;
		public event PurchaseItemHandler PurchaseCanceled;
		public event PurchaseRestoreHandler PurchasesRestored;

		public void Initialize()
		{
			Unibiller.onPurchaseComplete += item => Raise(PurchaseSuccessful, item);
			Unibiller.onPurchaseFailed += item => Raise(PurchaseFailed, item);
			Unibiller.onPurchaseCancelled += item => Raise(PurchaseCanceled, item);
			Unibiller.onTransactionsRestored += success =>
			{
				if (PurchasesRestored != null)
				{
					PurchasesRestored(success);
				}
			};
			Unibiller.Initialise(IN_APP_ITEMS);
		}

		/// <summary>
		/// An id that is not sold for money cannot be bought here.
		/// </summary>
		public bool BeginPurchasing(string itemId)
		{
			PurchasableItem item = Unibiller.GetPurchasableItemById(itemId);
			if (item == null)
			{
				return false;
			}
			Unibiller.initiatePurchase(item);
			return true;
		}

		public bool BeginRestoringAllPurchases()
		{
			Unibiller.restoreTransactions();
			return true;
		}

		/// <summary>
		/// The store has priced an item once it gives its localized price; before that, and for an
		/// unknown id, there is no price.
		/// </summary>
		public decimal? GetItemPrice(string itemId)
		{
			PurchasableItem item = GetPricedItem(itemId);
			return item != null ? item.priceInLocalCurrency : (decimal?)null;
		}

		public string GetItemPriceCurrencySymbol(string itemId)
		{
			PurchasableItem item = GetPricedItem(itemId);
			return item != null ? item.isoCurrencySymbol : null;
		}

		public string GetLocalizedItemPrice(string itemId)
		{
			PurchasableItem item = GetPricedItem(itemId);
			return item != null ? item.localizedPriceString : null;
		}

		private PurchasableItem GetPricedItem(string itemId)
		{
			PurchasableItem item = Unibiller.GetPurchasableItemById(itemId);
			return item != null && !string.IsNullOrEmpty(item.localizedPriceString) ? item : null;
		}

		private void Raise(PurchaseItemHandler handler, PurchasableItem item)
		{
			if (handler != null)
			{
				handler(item.Id);
			}
		}
	}
}
