/*
 * Lazy singleton over BaseDatabase<Cannons>; Instance stays null until Initialize runs, and
 * repeated calls keep the first instance.
 */
using peldador.MedievalToyWars.Serializables;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Serializables;
namespace peldador.MedievalToyWars.Databases
{
	public class CannonsDatabase : BaseDatabase<Cannons>
	{
		#region Static properties
		private static CannonsDatabase _sInstance;
		public static CannonsDatabase Instance
		{
			get
			{
				return _sInstance;
			}
		}
		#endregion
		
		#region Initialization
		public CannonsDatabase()
		{
		}
		
		public static void Initialize()
		{
			if (_sInstance == null)
			{
				_sInstance = new CannonsDatabase();
			}
		}
		#endregion
	}
}
