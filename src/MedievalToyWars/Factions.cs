/*
 * Sides a unit can belong to: enemy, ally or neutral.
 */
namespace peldador.MedievalToyWars
{
	public enum Factions
	{
		Enemy,
		Ally,
		Neutral
	}
}
