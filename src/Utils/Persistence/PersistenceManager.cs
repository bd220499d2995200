namespace peldador.Utils.Persistence
{
	/// <summary>
	/// Key-value save of the game. Getters return defaultValue when the key is missing; Save
	/// flushes what was written to the device.
	/// </summary>
	public abstract class PersistenceManager
	{
		public abstract bool HasKey(string key);

		public abstract float GetFloat(string key, float defaultValue);

		public abstract int GetInt32(string key, int defaultValue);

		public abstract string GetString(string key, string defaultValue);

		public abstract void SetFloat(string key, float value);

		public abstract void SetInt32(string key, int value);

		public abstract void SetString(string key, string value);

		public abstract void DeleteKey(string key);

		public abstract void DeleteAll();

		public abstract void Save();
	}
}
