namespace peldador.Purchasing
{
	/// <summary>
	/// A billing library as PurchaseManager drives it. A Begin method returns false when the
	/// operation could not start; otherwise exactly one of the events answers it later (a restore
	/// also reports each restored item through PurchaseSuccessful before PurchasesRestored).
	/// </summary>
	public interface IPurchasePlugin
	{
		event PurchaseItemHandler PurchaseSuccessful;
		event PurchaseItemHandler PurchaseFailed;
		event PurchaseItemHandler PurchaseCanceled;
		event PurchaseRestoreHandler PurchasesRestored;

		void Initialize();

		bool BeginPurchasing(string itemId);

		bool BeginRestoringAllPurchases();

		/// <summary>
		/// Null while the store has given no price for the item.
		/// </summary>
		decimal? GetItemPrice(string itemId);

		string GetItemPriceCurrencySymbol(string itemId);

		string GetLocalizedItemPrice(string itemId);
	}
}
