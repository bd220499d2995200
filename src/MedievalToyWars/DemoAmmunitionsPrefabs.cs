/*
 * Ammunition prefabs for demos: rock, bomb and fire bomb.
 */
namespace peldador.MedievalToyWars
{
	public enum DemoAmmunitionsPrefabs
	{
		DemoRock,
		DemoBomb,
		DemoFireBomb
	}
}
