// Stand-in for the Unibill in-app purchase library (Unibiller), the platform's billing store.
// It takes no payment: its items have no price, and a purchase or a restore is answered as failed
// on a later frame, unless a test's own call to Pay or Own says otherwise. What Pay and Own set
// lives on a hidden object, so it ends when every object is destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Unibiller
{
	private static readonly HashSet<string> sPurchasableIds = new HashSet<string>();
	private static BillingAccount sAccount;

	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<bool> onTransactionsRestored;

	private static BillingAccount Account
	{
		get
		{
			if (sAccount == null)
			{
				GameObject accountObject = new GameObject("UnibillAccount");
				UnityEngine.Object.DontDestroyOnLoad(accountObject);
				sAccount = accountObject.AddComponent<BillingAccount>();
			}
			return sAccount;
		}
	}

	/// <summary>
	/// The real library reads its inventory from its own settings; here the ids are handed in.
	/// </summary>
	public static void Initialise(string[] purchasableIds)
	{
		sPurchasableIds.UnionWith(purchasableIds);
	}

	/// <summary>
	/// Null for an id that is not in the inventory.
	/// </summary>
	public static PurchasableItem GetPurchasableItemById(string id)
	{
		if (!sPurchasableIds.Contains(id))
		{
			return null;
		}
		PurchasableItem item;
		if (!Account.Items.TryGetValue(id, out item))
		{
			item = new PurchasableItem(id);
			Account.Items.Add(id, item);
		}
		return item;
	}

	public static void initiatePurchase(PurchasableItem item)
	{
		bool paid = Account.Paid.Contains(item.Id);
		Account.AnswerNextFrame(() =>
		{
			Action<PurchasableItem> answer = paid ? onPurchaseComplete : onPurchaseFailed;
			if (answer != null)
			{
				answer(item);
			}
		});
	}

	/// <summary>
	/// Gives back each owned item, then reports whether the account had any.
	/// </summary>
	public static void restoreTransactions()
	{
		List<PurchasableItem> owned = new List<PurchasableItem>();
		foreach (string id in Account.Owned)
		{
			owned.Add(GetPurchasableItemById(id));
		}
		Account.AnswerNextFrame(() =>
		{
			foreach (PurchasableItem item in owned)
			{
				if (onPurchaseComplete != null)
				{
					onPurchaseComplete(item);
				}
			}
			if (onTransactionsRestored != null)
			{
				onTransactionsRestored(owned.Count > 0);
			}
		});
	}

	/// <summary>
	/// For tests: the store prices the item and takes payment for it.
	/// </summary>
	public static void Pay(string purchasableId, decimal price, string isoCurrencySymbol, string localizedPriceString)
	{
		PurchasableItem item = GetPurchasableItemById(purchasableId);
		item.priceInLocalCurrency = price;
		item.isoCurrencySymbol = isoCurrencySymbol;
		item.localizedPriceString = localizedPriceString;
		Account.Paid.Add(purchasableId);
	}

	/// <summary>
	/// For tests: the account already owns the item, so a restore gives it back.
	/// </summary>
	public static void Own(string purchasableId)
	{
		Account.Owned.Add(purchasableId);
	}

	private class BillingAccount : MonoBehaviour
	{
		public readonly Dictionary<string, PurchasableItem> Items = new Dictionary<string, PurchasableItem>();
		public readonly HashSet<string> Paid = new HashSet<string>();
		public readonly List<string> Owned = new List<string>();

		public void AnswerNextFrame(Action answer)
		{
			StartCoroutine(Answer(answer));
		}

		private IEnumerator Answer(Action answer)
		{
			yield return null;
			answer();
		}
	}
}
