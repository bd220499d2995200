namespace peldador.Purchasing
{
	/// <summary>
	/// Front of the in-app purchases: keeps which operation is under way, forwards to the billing
	/// plugin and raises the plugin's answers as its own events.
	/// </summary>
	public static class PurchaseManager
	{
		public enum PurchaseStates
		{
			Idle,
			Purchasing,
			Restoring
		}

		private static IPurchasePlugin sPlugin;

		public static event PurchaseItemHandler PurchaseSuccessful;
		public static event PurchaseItemHandler PurchaseFailed;
		public static event PurchaseItemHandler PurchaseCanceled;
		public static event PurchaseRestoreHandler PurchasesRestored;

		/// <summary>
		/// The state still holds the operation while its answer is raised, and is Idle afterwards,
		/// so listeners can tell a bought item from a restored one.
		/// </summary>
		public static PurchaseStates CurrentState { get; private set; }

		/// <summary>
		/// A plugin given before is let go with any operation it had under way, so only the new
		/// one's answers are raised.
		/// </summary>
		public static void Initialize(IPurchasePlugin plugin)
		{
			if (sPlugin != null)
			{
				sPlugin.PurchaseSuccessful -= OnPluginPurchaseSuccessful;
				sPlugin.PurchaseFailed -= OnPluginPurchaseFailed;
				sPlugin.PurchaseCanceled -= OnPluginPurchaseCanceled;
				sPlugin.PurchasesRestored -= OnPluginPurchasesRestored;
			}
			sPlugin = plugin;
			CurrentState = PurchaseStates.Idle;
			sPlugin.PurchaseSuccessful += OnPluginPurchaseSuccessful;
			sPlugin.PurchaseFailed += OnPluginPurchaseFailed;
			sPlugin.PurchaseCanceled += OnPluginPurchaseCanceled;
			sPlugin.PurchasesRestored += OnPluginPurchasesRestored;
			sPlugin.Initialize();
		}

		/// <summary>
		/// False when the plugin could not start the purchase; the state is then left Idle.
		/// </summary>
		public static bool BeginPurchasing(string itemId)
		{
			return BeginOperation(PurchaseStates.Purchasing, sPlugin.BeginPurchasing(itemId));
		}

		public static bool BeginRestoringAllPurchases()
		{
			return BeginOperation(PurchaseStates.Restoring, sPlugin.BeginRestoringAllPurchases());
		}

		public static decimal? GetItemPrice(string itemId)
		{
			return sPlugin.GetItemPrice(itemId);
		}

		public static string GetItemPriceCurrencySymbol(string itemId)
		{
			return sPlugin.GetItemPriceCurrencySymbol(itemId);
		}

		public static string GetLocalizedItemPrice(string itemId)
		{
			return sPlugin.GetLocalizedItemPrice(itemId);
		}

		private static bool BeginOperation(PurchaseStates state, bool started)
		{
			if (started)
			{
				CurrentState = state;
			}
			return started;
		}

		/// <summary>
		/// Items restored one by one also arrive here; they leave the Restoring state as it is.
		/// </summary>
		private static void OnPluginPurchaseSuccessful(string itemId)
		{
			if (PurchaseSuccessful != null)
			{
				PurchaseSuccessful(itemId);
			}
			EndOperation(PurchaseStates.Purchasing);
		}

		private static void OnPluginPurchaseFailed(string itemId)
		{
			if (PurchaseFailed != null)
			{
				PurchaseFailed(itemId);
			}
			EndOperation(PurchaseStates.Purchasing);
		}

		private static void OnPluginPurchaseCanceled(string itemId)
		{
			if (PurchaseCanceled != null)
			{
				PurchaseCanceled(itemId);
			}
			EndOperation(PurchaseStates.Purchasing);
		}

		private static void OnPluginPurchasesRestored(bool success)
		{
			if (PurchasesRestored != null)
			{
				PurchasesRestored(success);
			}
			EndOperation(PurchaseStates.Restoring);
		}

		private static void EndOperation(PurchaseStates state)
		{
			if (CurrentState == state)
			{
				CurrentState = PurchaseStates.Idle;
			}
		}
	}
}
