/*
 * Store packages: two consumables followed by gem packs of increasing names.
 */
namespace peldador.MedievalToyWars
{
	public enum ShopPackages
	{
		SoldierShield,
		CompleteProjectileTrajectory,
		FreeGems,
		PileOfGems,
		SackOfGems,
		BoxOfGems,
		ChestOfGems
		
	}
}
