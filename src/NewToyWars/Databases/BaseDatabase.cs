using UnityEngine;

namespace peldador.NewToyWars.Databases
{
	/// <summary>
	/// Holds the single asset of type T, loaded from Resources at ScriptableObjects/&lt;type name&gt;.
	/// </summary>
	public abstract class BaseDatabase<T> where T : ScriptableObject
	{
		private T _mEntries;

		public T Entries
		{
			get
			{
				return _mEntries;
			}
		}

		protected BaseDatabase()
		{
			_mEntries = Resources.Load<T>(string.Format("{0}/{1}", Folders.ScriptableObjects, typeof(T).Name));
		}
	}
}
