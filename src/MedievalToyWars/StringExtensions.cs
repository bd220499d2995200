/*
 * Parses a currency name into TypeOfCurrencies with Enum.Parse, which throws on an unknown name,
 * and formats a currency name into its icon sprite name.
 */
namespace peldador.MedievalToyWars
{
	public static class StringExtensions
	{
		public static TypeOfCurrencies GetCurrency(this string stringValue)
		{
			return (TypeOfCurrencies) System.Enum.Parse(typeof(TypeOfCurrencies), stringValue);
		}

		public static string GetIconAlias(this string typeOfCurrency)
		{
			return string.Format(GameConstants.CURRENCY_SPRITE_NAME_FORMAT, typeOfCurrency);
		}
	}
}
