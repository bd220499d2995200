/*
 * Consumable kinds: a shield and a complete projectile trajectory.
 */
namespace peldador.MedievalToyWars
{
	public enum Consumables
	{
		Shield,
		CompleteProjectileTrajectory
	}
}
