/*
 * Lazy singleton over BaseDatabase<Hats>; Instance is null until Initialize runs, and later calls
 * keep the first instance.
 */
using peldador.MedievalToyWars.Serializables;
using peldador.NewToyWars.Databases;
using peldador.Utils;
namespace peldador.MedievalToyWars.Databases
{
	public class HatsDatabase : BaseDatabase<Hats>
	{
		#region Static properties
		private static HatsDatabase _sInstance;
		public static HatsDatabase Instance
		{
			get
			{
				return _sInstance;
			}
		}
		#endregion
		
		#region Initialization
		public HatsDatabase()
		{
		}
		
		public static void Initialize()
		{
			if (_sInstance == null)
			{
				_sInstance = new HatsDatabase();
			}
		}
		#endregion
	}
}
