/*
 * Maps a consumable to its store package; Shield and any value not listed both map to
 * SoldierShield.
 */
using peldador.MedievalToyWars.Store;

namespace peldador.MedievalToyWars
{
	public static class ConsumablesExtensions
	{
		#region ExtensionMethods
		public static ShopPackages ToShopPackageAlias(this Consumables consumable)
		{
			switch(consumable)
			{
				case Consumables.CompleteProjectileTrajectory:
					return ShopPackages.CompleteProjectileTrajectory;
				case Consumables.Shield:
					return ShopPackages.SoldierShield;
				default:
					return ShopPackages.SoldierShield;
			}
		}
		#endregion
	}
}
