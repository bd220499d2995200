/*
 * Advertising icons for the two consumables, each pinned to an explicit integer value.
 */
namespace peldador.MedievalToyWars
{
	public enum ConsumableAdvertisingIcon
	{
		Shield = 117,
		CompleteProjectileTrajectory = 121
	}
}
