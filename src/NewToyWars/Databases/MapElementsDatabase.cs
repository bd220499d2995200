/*
 * Keeps one shared instance of the MapElements asset, loaded by the base constructor from
 * Resources; Instance is null until Initialize runs, and later calls keep it.
 */
using peldador.NewToyWars.Serializables;

namespace peldador.NewToyWars.Databases
{
	public class MapElementsDatabase : BaseDatabase<MapElements>
	{
		#region Static properties
		private static MapElementsDatabase _sInstance;
		public static MapElementsDatabase Instance
		{
			get
			{
				return _sInstance;
			}
		}
		#endregion

		#region Initialization
		public MapElementsDatabase()
		{
		}

		public static void Initialize()
		{
			if (_sInstance == null)
			{
				_sInstance = new MapElementsDatabase();
			}
		}
		#endregion
	}
}
