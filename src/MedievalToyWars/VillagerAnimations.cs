/*
 * Villager animations: idle, dying and shielded.
 */
namespace peldador.MedievalToyWars
{
	public enum VillagerAnimations
	{
		VillagerIdle,
		VillagerDying,
		VillagerShield
	}
}
