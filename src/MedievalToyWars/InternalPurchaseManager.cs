/*
 * Wraps the purchasing layer with a waiting popup. Initialize installs the Unibill plugin and
 * subscribes to the result events; it must run before any purchase or restore. A begin call opens
 * the popup and starts the operation, and each result handler then rewrites the popup text and
 * shows its close button. All calls share one static popup field, and ClosePopupView removes that
 * popup. The price queries return null while the device has no network reachability.
 */
using System;
using peldador.MedievalToyWars.Views;
using peldador.Purchasing;
using peldador.Purchasing.Unibill;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.NewToyWars.Finance.Shopping;
using UnityEngine;
using Object = UnityEngine.Object;

namespace peldador.MedievalToyWars
{
	public static class InternalPurchaseManager
	{
		#region Fields and Properties
		
		/// <summary>
		/// Set by DoOperation and read by every result handler; only ClosePopupView clears it.
		/// </summary>
		private static PopupView sCurrentOpenPopupView;
		
		public static PurchaseManager.PurchaseStates CurrentPurchaseOperation
		{
			get { return PurchaseManager.CurrentState; }
		}

		#endregion
		#region Methods

		public static void Initialize()
		{
			PurchaseManager.Initialize(new UnibillPurchasePlugin());
			PurchaseManager.PurchaseSuccessful += OnPurchaseSuccessful;
			PurchaseManager.PurchaseFailed += OnPurchaseFailed;
			PurchaseManager.PurchaseCanceled += OnPurchaseCanceled;
			PurchaseManager.PurchasesRestored += OnPurchasesRestored;
		}

		private static void OnPurchasesRestored(bool success)
		{
			CloseBuyOperation(LocalizationManager.GetText("INTERFACE", 
				success ? "PURCHASE_SUCCESSFULLY_RESTORED" : 
				"PURCHASE_FAILED_RESTORED"));
		}

		private static void OnPurchaseCanceled(string itemIdentifier)
		{
			CloseBuyOperation(LocalizationManager.GetText("INTERFACE", "PURCHASE_CANCELED_TEXT"));
		}

		private static void OnPurchaseFailed(string itemIdentifier)
		{
			CloseBuyOperation(LocalizationManager.GetText("INTERFACE", "PURCHASE_FAILED_TEXT"));
		}

		private static void OnPurchaseSuccessful(string itemIdentifier)
		{
			// Any successful purchase sets both saved flags; each flag is written only when it is
			// not set yet.
			if (!SaveManagerAdditions.HasMadeInApp())
			{
				SaveManagerAdditions.SetHasMadeInApp(true);
			}

			if (!SaveManagerAdditions.HasNoAds())
			{
				SaveManagerAdditions.SetHasNoAds(true);
			}

			// The item is applied in every state, but the popup text and sound below are touched
			// only while the state is Purchasing.
			ShoppingManager.Use(itemIdentifier, false);
			
			if (CurrentPurchaseOperation == PurchaseManager.PurchaseStates.Purchasing)
			{
				CloseBuyOperation(LocalizationManager.GetText("INTERFACE", "PURCHASE_SUCCESSFULLY_TEXT"));
				SoundController.PlayBoughtSound();
			}
		}

		public static void BeginPurchasing(string itemIdentifier)
		{
			DoOperation(() => PurchaseManager.BeginPurchasing(itemIdentifier), PurchaseManager.PurchaseStates.Purchasing);
		}

		public static void BeginRestoringAllPurchases()
		{
			DoOperation(() => PurchaseManager.BeginRestoringAllPurchases(), PurchaseManager.PurchaseStates.Restoring);
		}
		
		public static void ClosePopupView()
		{
			if (sCurrentOpenPopupView != null)
			{
				LayerManager.Instance.RemoveLayer(sCurrentOpenPopupView.gameObject, false, true);
				sCurrentOpenPopupView = null;
			}
		}

		private static void CloseBuyOperation(string text)
		{
			sCurrentOpenPopupView.Text = text;
			sCurrentOpenPopupView.SetCloseButtonVisibility(true);
		}
		
		private static void DoOperation(Func<bool> operation, PurchaseManager.PurchaseStates newPurchaseOperation)
		{
			var successful = false;
			
			sCurrentOpenPopupView = ViewLoader.Instance.LoadView(ViewsNames.PopupView).GetComponent<PopupView>();
			// The close button gets a timeout of 10; any result or error also shows it at once
			// through CloseBuyOperation.
			sCurrentOpenPopupView.SetCloseButtonTimeout(10f);
			LayerManager.Instance.AddLayerOnTop(sCurrentOpenPopupView.gameObject, true, new PopupDatapack
				(
					PopupType.Waiting,
					PopupSizes.Medium,
					LocalizationManager.GetText("INTERFACE", newPurchaseOperation == PurchaseManager.PurchaseStates.Purchasing ? 
						"BUYING_TEXT" : 
						"RESTORING_PURCHASES_TEXT")
				), false, false);

			// Without network reachability the operation is never invoked and successful stays
			// false, so the popup switches straight to the connection error.
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				successful = operation();
			}

			// A false return from the operation shows the same connection error as having no
			// network.
			if (!successful)
			{
				CloseBuyOperation(LocalizationManager.GetText("INTERFACE", "CONNECTION_ERROR_TEXT"));	
			}
		}

		public static decimal? GetItemPrice(string itemIdentifier)
		{
			decimal? price = null;

			// Without network reachability this returns null and never asks the purchase manager;
			// the two getters below follow the same rule.
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				price = PurchaseManager.GetItemPrice(itemIdentifier);
			}

			return price;
		}

		public static string GetItemPriceCurrencySymbol(string itemIdentifier)
		{
			string symbol = null;

			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				symbol = PurchaseManager.GetItemPriceCurrencySymbol(itemIdentifier);
			}

			return symbol;
		}

		public static string GetLocalizedItemPrice(string itemIdentifier)
		{
			string localizedPrice = null;

			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				localizedPrice = PurchaseManager.GetLocalizedItemPrice(itemIdentifier);
			}

			return localizedPrice;
		}
		
		#endregion
	}
}
