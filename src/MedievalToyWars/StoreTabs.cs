/*
 * Store tabs: gems, chapters, hats and cannons.
 */
namespace peldador.MedievalToyWars
{
	public enum StoreTabs
	{
		Gems,
		Chapters,
		Hats,
		Cannons
	}
}
