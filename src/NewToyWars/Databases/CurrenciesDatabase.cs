/*
 * Keeps one shared instance of the Currencies asset and finds a currency definition by alias among
 * its AvailableCurrencies.
 */
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Serializables;

namespace peldador.NewToyWars.Databases
{
	public class CurrenciesDatabase : BaseDatabase<Currencies>
	{
		#region Static properties
		private static CurrenciesDatabase _sInstance;
		public static CurrenciesDatabase Instance
		{
			get
			{
				return _sInstance;
			}
		}
		#endregion

		#region Initialization
		public CurrenciesDatabase()
		{
		}

		/// <summary>
		/// Instance is null until this runs; repeated calls reuse the first load.
		/// </summary>
		public static void Initialize()
		{
			if (_sInstance == null)
			{
				_sInstance = new CurrenciesDatabase();
			}
		}
		#endregion

		/// <summary>
		/// The definition with the given alias, or null when there is none.
		/// </summary>
		public CurrencyDefinition GetCurrencyDefinition(string alias)
		{
			// The scan follows list order, so with duplicate aliases the first one wins; the
			// comparison is ordinal and case-sensitive.
			foreach (CurrencyDefinition currencyDefinition in Entries.AvailableCurrencies)
			{
				if (currencyDefinition.Alias == alias)
				{
					return currencyDefinition;
				}
			}

			return null;
		}
	}
}
