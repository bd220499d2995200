/*
 * Tutorial identifiers naming the enemies, allies, ammunition and consumables the tutorials cover.
 */
namespace peldador.MedievalToyWars
{
	public enum Tutorials
	{
		Ally,
		Beholder,
		CompleteProjectileTrajectory,
		Crow,
		FireBomb,
		Golem,
		KillingGreyDwarfs,
		KillingOrcs,
		MageWithEagle,
		Rock,
		SoldierShield,
		Villager,
		GreyDwarfStatue,
		AlliedBalloon
	}
}
