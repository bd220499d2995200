using UnityEngine;

namespace peldador.MedievalToyWars
{
	public static class TypeOfCurrenciesExtensions
	{
		///<summary>
		///Returns an UnityEngine.Color with the appropriate value for this TypeOfCurrencies.
		///</summary>
		public static Color GetTextColor(this TypeOfCurrencies typeOfCurrency) 
		{
			// Assumes enum values start at 1; value 1 reads index 0 of CURRENCY_TEXT_COLORS.
			int pos = ((int)typeOfCurrency) - 1;
			return GameConstants.CURRENCY_TEXT_COLORS[pos];		
		}
	}
}
