/*
 * Keeps lifetime diamond and gameplay statistics in SaveManagerAdditions. Initialize subscribes to
 * CurrencyManager and ShoppingManager events; each extra call adds another subscription, so every
 * change would be counted again. Diamond balance changes feed the totals collected and spent.
 * Diamond purchases are split across hats, cannons and consumables by the type of each good.
 * Callers increment the mine, gnome and video counters directly, and the stored diamond totals are
 * floats rounded to int when read.
 */
using peldador.MedievalToyWars.Finance;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.MedievalToyWars.Finance.Shopping.Durables;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using UnityEngine;

namespace peldador.MedievalToyWars
{
	public static class ValuesAccountant
	{
		public static void Initialize()
		{
			CurrencyManager.Instance.CurrencyValueChanged += CurrencyValueChanged;
			ShoppingManager.OnBuyAndBeforeUse += OnBuyAndBeforeUse;
		}

		private static void CurrencyValueChanged(string currencyAlias, float newValue, float increment)
		{
			// Only diamonds are tracked, and an increment of zero changes neither total.
			if (currencyAlias.Equals(TypeOfCurrencies.Diamonds.ToString()))
			{
				if(increment > 0)
				{
					IncrementTotalDiamondsEverCollected(increment);
				}
				else if(increment < 0)
				{
					// Spending arrives as a negative increment and is stored as a positive amount,
					// so an increment of -50 adds 50 to the total spent.
					IncrementTotalDiamondsEverSpent(Mathf.Abs(increment));
				}
			}
		}

		private static void OnBuyAndBeforeUse(string alias, string currency)
		{	
			if (currency.Equals(TypeOfCurrencies.Diamonds.ToString()))
			{
				// The category totals use the package price and are kept apart from the overall
				// total spent, which comes from the balance change handled above.
				var price = alias.GetPriceInDiamonds();
				var goods = ShoppingManager.GetBuyableGoods(alias);
				// The price is shared evenly among the goods, so a package with several goods
				// counts its price once.
				foreach (var good in goods)
				{
					// Durable goods other than hat and cannon unlocks add to no category, while
					// every non-durable good counts as a consumable. Example: a price of 90 with
					// three goods adds 30 per good to its category.
					if (good is DurableGood)
					{
						if(good is HatUnlockGood )
						{
							IncrementTotalDiamondsEverSpentWithHats(price.Amount / goods.Length);
						}
						else if(good is CannonUnlockGood)
						{
							IncrementTotalDiamondsEverSpentWithCannons(price.Amount / goods.Length);
						}
					}
					else
					{
						IncrementTotalDiamondsEverSpentWithConsumables(price.Amount / goods.Length);
					}
				}
			}
		}
		
		public static int GetTotalDiamondsEverCollected()
		{
			// Mathf.RoundToInt rounds halves to the even integer, so a stored 12.5 reads as 12.
			return Mathf.RoundToInt(SaveManagerAdditions.GetTotalDiamondsEverCollected());
		}

		private static void IncrementTotalDiamondsEverCollected(float value)
		{
			float newValue = SaveManagerAdditions.GetTotalDiamondsEverCollected() + value;
			SaveManagerAdditions.SetTotalDiamondsEverCollected(newValue);
		}

		public static int GetTotalMinesEverTouched()
		{
			return SaveManagerAdditions.GetTotalMinesEverTouched();
		}

		public static void IncrementTotalMinesEverTouched(int increment)
		{
			// Reads, adds and writes back with no bounds check, so a negative increment lowers the
			// count.
			int newValue = SaveManagerAdditions.GetTotalMinesEverTouched() + increment;
			SaveManagerAdditions.SetTotalMinesEverTouched(newValue);
		}

		public static int GetTotalGnomesEverKilled()
		{
			return SaveManagerAdditions.GetTotalGnomesEverKilled();
		}

		public static void IncrementTotalGnomesEverKilled(int increment)
		{
			int newValue = SaveManagerAdditions.GetTotalGnomesEverKilled() + increment;
			SaveManagerAdditions.SetTotalGnomesEverKilled(newValue);
		}

		public static int GetTotalVideosEverWatched()
		{
			return SaveManagerAdditions.GetTotalVideosEverWatched();
		}

		public static void IncrementTotalVideosEverWatched(int increment)
		{
			int newValue = SaveManagerAdditions.GetTotalVideosEverWatched() + increment;
			SaveManagerAdditions.SetTotalVideosEverWatched(newValue);
		}

		public static int GetTotalDiamondsEverSpent()
		{
			return Mathf.RoundToInt(SaveManagerAdditions.GetTotalDiamondsEverSpent());
		}

		private static void IncrementTotalDiamondsEverSpent(float value)
		{
			var newValue = SaveManagerAdditions.GetTotalDiamondsEverSpent() + value;
			SaveManagerAdditions.SetTotalDiamondsEverSpent(newValue);
		}

		public static int GetTotalDiamondsEverSpentWithConsumables()
		{
			return Mathf.RoundToInt(SaveManagerAdditions.GetTotalDiamondsEverSpentWithConsumables());
		}

		private static void IncrementTotalDiamondsEverSpentWithConsumables(float value)
		{
			var newValue = SaveManagerAdditions.GetTotalDiamondsEverSpentWithConsumables() + value;
			SaveManagerAdditions.SetTotalDiamondsEverSpentWithConsumables(newValue);
		}

		public static int GetTotalDiamondsEverSpentWithHats()
		{
			return Mathf.RoundToInt(SaveManagerAdditions.GetTotalDiamondsEverSpentWithHats());
		}

		private static void IncrementTotalDiamondsEverSpentWithHats(float value)
		{
			var newValue = SaveManagerAdditions.GetTotalDiamondsEverSpentWithHats() + value;
			SaveManagerAdditions.SetTotalDiamondsEverSpentWithHats(newValue);
		}

		public static int GetTotalDiamondsEverSpentWithCannons()
		{
			return Mathf.RoundToInt(SaveManagerAdditions.GetTotalDiamondsEverSpentWithCannons());
		}

		private static void IncrementTotalDiamondsEverSpentWithCannons(float value)
		{
			var newValue = SaveManagerAdditions.GetTotalDiamondsEverSpentWithCannons() + value;
			SaveManagerAdditions.SetTotalDiamondsEverSpentWithCannons(newValue);
		}
	}
}
