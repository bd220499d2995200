/*
 * Keeps one shared instance of the BundleIdentifier asset, which the base constructor loads from
 * Resources; Instance stays null until Initialize runs.
 */
using peldador.NewToyWars.Serializables;

namespace peldador.NewToyWars.Databases
{
	public class BundleIdentifierDatabase : BaseDatabase<BundleIdentifier>
	{
		#region Static properties
		private static BundleIdentifierDatabase _sInstance;
		public static BundleIdentifierDatabase Instance
		{
			get
			{
				return _sInstance;
			}
		}
		#endregion

		#region Initialization
		public BundleIdentifierDatabase()
		{
		}

		/// <summary>
		/// Later calls keep the first instance and do not reload.
		/// </summary>
		public static void Initialize()
		{
			if (_sInstance == null)
			{
				_sInstance = new BundleIdentifierDatabase();
			}
		}
		#endregion
	}
}
