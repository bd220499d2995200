/*
 * Computes a float maximum for the currency named by its alias.
 */
namespace peldador.NewToyWars.Finance
{
	public interface ICurrencyLimitCalculator
	{
		float CalculateMaximumValue (string currencyAlias);
	}
}
