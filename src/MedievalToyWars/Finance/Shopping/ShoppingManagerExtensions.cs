/*
 * Extension helpers over ShoppingManager split an item's local prices into the diamond currency
 * and every other currency by comparing each price's CurrencyAlias with the diamond enum name.
 * TryBuyItWithDiamonds buys with diamonds and, when that fails, falls back in turn to a rewarded
 * video, a popup leading to the gem store, or the caller's failure callback.
 * TryToBuyAllDurablePackages buys each shop package with its first affordable non-diamond price.
 */
using peldador.Utils.LayerSystem;
using peldador.NewToyWars.Finance.Shopping;
using System;
using peldador.Utils;
using System.Collections.Generic;
using UnityEngine;
using peldador.MedievalToyWars.Views;

namespace peldador.MedievalToyWars.Finance.Shopping
{
	public static class ShoppingManagerExtensions
	{
		/// <summary>
		/// Every filter in this class compares CurrencyAlias against this name string.
		/// </summary>
		private readonly static string DIAMONDS_CURRENCY = TypeOfCurrencies.Diamonds.ToString();

		/// <summary>
		/// CanBuy is checked before Buy, so an unaffordable item returns false instead of
		/// attempting the purchase.
		/// </summary>
		private static bool BuyWithDiamonds(string itemAlias)
		{
			//verifica se pode comprar
			if(ShoppingManager.CanBuy(itemAlias, DIAMONDS_CURRENCY))
			{
				//compra
				ShoppingManager.Buy(itemAlias, DIAMONDS_CURRENCY, false);
				return true;
			}
			else return false;
		}

		/// <summary>
		/// Keeps the local price order and drops diamond prices; for example, one diamond price and
		/// one in another currency yield an array with only the other.
		/// </summary>
		public static Price[] GetNonGemPrices(string itemAlias)
		{
			Price[] itemPrices = ShoppingManager.GetLocalPrices (itemAlias);
			var result = new List<Price>();
			foreach(var itemPrice in itemPrices)
			{
				if (itemPrice.CurrencyAlias != DIAMONDS_CURRENCY) {
					result.Add (itemPrice);
				}
			}
			return result.ToArray ();
		}

		public static bool HasNonGemPrice(this string itemAlias)
		{
			var nonGemPrices = GetNonGemPrices (itemAlias);
			return nonGemPrices.Length > 0;
		}

		public static Price GetNonGemPrice(this string itemAlias)
		{
            // An item may have no non-diamond price, in which case there is no first element, so
            // callers should check HasNonGemPrice first.
            return GetNonGemPrices(itemAlias).First();
		}

		/// <summary>
		/// Returns the first diamond price in list order, or null when the item has none.
		/// </summary>
		private static Price? GetPriceInDiamondsInternal(string itemAlias)
		{
			Price[] prices = ShoppingManager.GetLocalPrices (itemAlias);
			foreach(var price in prices)
			{
				if (price.CurrencyAlias == DIAMONDS_CURRENCY) {
					return price;
				}
			}
			return null;
		}

		public static bool HasPriceInDiamonds(this string itemAlias)
		{
			return GetPriceInDiamondsInternal (itemAlias) != null;
		}

		public static Price GetPriceInDiamonds(this string itemAlias)
		{
			// Value on a null result throws, so guard with HasPriceInDiamonds.
			return GetPriceInDiamondsInternal (itemAlias).Value;
		}

		/// <summary>
		/// onFail runs only in the last branch; the video and store branches never call it, and the
		/// store branch never calls onBuy either.
		/// </summary>
		public static void TryBuyItWithDiamonds(this IInputReceivable parentLayer, string itemAlias, bool offerVideo, bool offerStore, Action onBuy, Action onFail)
		{
			//Não tem diamantes equivalentes porque a única forma de se conseguir diamantes é indo na loja :)
			if(BuyWithDiamonds(itemAlias))
			{
				onBuy();
			}
			else if(offerVideo && AdsManager.IsVideoAndInternetAvailable())
			{
				// After an uncanceled video the purchase is retried, and if it still fails neither
				// callback runs.
				VideoRewardIntent.Create().ShowWhenCantPay(parentLayer, "INSUFICIENT_GEMS_WITH_VIDEO_TEXT", "INTERFACE", itemAlias, (canceled) =>
				{
					if(!canceled)
					{
						var buyed = BuyWithDiamonds(itemAlias);
						if(buyed)
						{
							onBuy();
						}
					}
				}, null);
			}
			else if(offerStore)
			{
				//cria o popup
				var popup = ViewLoader.Instance.LoadView(ViewsNames.PopupView);
				// The popup is loaded before the buttons are built so both button actions can
				// remove it; YES opens the store on the gems tab before closing it.
				LayerManager.Instance.AddLayerOnTop(popup, true, new PopupDatapack(PopupType.TwoButtons, PopupSizes.Medium, LocalizationManager.GetText("INTERFACE", "INSUFICIENT_GEMS_OFFERING_TEXT"), new PopupDatapack.ButtonDefinition[2]
				{
					//definições do botão NÃO
					new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE","NO_TEXT").ToUpperInvariant(), () =>
						{
							//fecha o popup
							LayerManager.Instance.RemoveLayer(popup);
						}, true),
					//definições do botão SIM
						new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE","YES_TEXT").ToUpperInvariant(), () =>
					    {
							StoreView.BeginShowing(new StoreDatapack(StoreTabs.Gems, OpenStoreIntent.FromInsuficientCoinsButton));
							//fecha o popup
							LayerManager.Instance.RemoveLayer(popup);
					    }, false)
				}));
			}
			else
			{
				onFail();
			}
		}

		/// <summary>
		/// Skips packages whose price array is null and breaks after the first successful purchase,
		/// so each package is bought at most once.
		/// </summary>
		public static void TryToBuyAllDurablePackages()
		{
			foreach (var item in ShoppingManager.GetShopPackages())
			{
				var prices = ShoppingManager.GetLocalPrices (item);

				if (prices != null) {
					foreach (var price in prices) {
						var currency = price.CurrencyAlias;
						if (currency != DIAMONDS_CURRENCY) {
							if (ShoppingManager.CanBuy (item, currency)) {
								ShoppingManager.Buy (item, currency, true);
								break;
							}
						}
					}
				}
			}
		}
	}
}
