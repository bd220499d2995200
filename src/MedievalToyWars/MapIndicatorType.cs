/*
 * Map indicator kinds with explicit integer values, Diamonds 42 and Swords 47.
 */
namespace peldador.MedievalToyWars
{
	public enum MapIndicatorType
	{
		Diamonds = 42,
		Swords = 47
	}

}
