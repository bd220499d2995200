/*
 * Currency kinds: diamonds, stars and amethysts.
 */
namespace peldador.MedievalToyWars
{
	public enum TypeOfCurrencies
	{
		Diamonds,
		Stars,
		Amethysts
	}
}
