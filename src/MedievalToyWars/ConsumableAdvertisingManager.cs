/*
 * Picks which consumable to advertise in a level. It cycles through every Consumables value,
 * removing each pick until the list refills. CanMakeAdvertising refuses only when the level equals
 * the one last advertised in, and InitiateAdvertisingLogic clears that memory. The static
 * constructor also registers a retry-counter evaluator that returns true only when every
 * consumable is available.
 */
using peldador.MedievalToyWars.Store;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;
using System;
using System.Collections.Generic;
namespace peldador.MedievalToyWars
{
	public static class ConsumableAdvertisingManager
	{
		#region Initialization
		private static LevelIdentification sLastAdvertisedLevel;
		private static List<Consumables> sConsumablesToAdvertise;
		private static Consumables[] sAllConsumables;
		
		static ConsumableAdvertisingManager()
		{
			sConsumablesToAdvertise = new List<Consumables>();
			sAllConsumables = Enum.GetValues(typeof(Consumables)).Cast<Consumables>().ToArray();
			
			RetryCounters.LevelRetryCounter.SetEvaluator(RetryCounters.LevelCountersAliases.CONSUMABLE_ADVERTISING_COUNTER,
				delegate ()
				{
					for (int i = 0; i < sAllConsumables.Length; i++)
					{
						if (SaveManagerAdditions.IsConsumableAvailable(sAllConsumables[i]) == false)
						{
							return false;
						}
					}
					
					return true;
				});
		}
		
		public static void InitiateAdvertisingLogic()
		{
			sLastAdvertisedLevel = null;
		}
		
		public static Consumables GetConsumableToAdvertise(LevelIdentification levelIdentification, int numberOfShieldedCharacters)
		{
			sLastAdvertisedLevel = levelIdentification;
			IEnumerable<Consumables> filteredConsumablesToAdvertise = sConsumablesToAdvertise;
			if (filteredConsumablesToAdvertise.Count() == 0)
			{
				FillConsumablesList();
			}
			
			if (numberOfShieldedCharacters == 0)
			{
				filteredConsumablesToAdvertise = sConsumablesToAdvertise.Where(delegate(Consumables lConsumable)
			                                                {
					                                             		return !lConsumable.Equals(Consumables.Shield);
			                                             		});
			}
			
			// Where is lazy over the live list, so after a refill it yields again. E.g. if only
			// Shield remains and no character is shielded, the filter is empty, and the refilled
			// list yields the first non-Shield value.
			if (filteredConsumablesToAdvertise.Count() == 0)
			{
				FillConsumablesList();
			}
			
			// The pick follows list order and is removed, so it is not offered again until the
			// next refill.
			Consumables consumableToAdvertise = filteredConsumablesToAdvertise.First();
			sConsumablesToAdvertise.Remove(consumableToAdvertise);
			
			return consumableToAdvertise;
		}

		public static bool CanMakeAdvertising(LevelIdentification levelIdentification)
		{
			return sLastAdvertisedLevel == null || !sLastAdvertisedLevel.Equals(levelIdentification);
		}
		
		private static void FillConsumablesList()
		{
			sConsumablesToAdvertise.Clear();
			sConsumablesToAdvertise.AddRange(sAllConsumables);
		}
		#endregion
	}
}
