/*
 * Keeps one shared instance of the ShopItems asset, loaded by the base constructor from Resources;
 * Instance is null until Initialize runs, and later calls keep it.
 */
using peldador.NewToyWars.Serializables;

namespace peldador.NewToyWars.Databases
{
	public class ShopItemsDatabase : BaseDatabase<ShopItems>
	{
		#region Static properties
		private static ShopItemsDatabase _sInstance;
		public static ShopItemsDatabase Instance
		{
			get
			{
				return _sInstance;
			}
		}
		#endregion

		#region Initialization
		public ShopItemsDatabase()
		{
		}

		public static void Initialize()
		{
			if (_sInstance == null)
			{
				_sInstance = new ShopItemsDatabase();
			}
		}
		#endregion
	}
}
