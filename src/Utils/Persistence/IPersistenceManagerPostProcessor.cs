using System;

namespace peldador.Utils.Persistence
{
    /// <summary>
    /// Represents a standard for any class responsible to pos-process data before providing
	/// values and to process data before actually save it into the local device persistence.
    /// </summary>
    public interface IPersistenceManagerPostProcessor
    {
		/// <summary>
		/// Reads the value stored under the given key from a persistence file and processes it.
		/// </summary>
        object ProcessFromInterface(string key, object defaultValue, Type typeOfValue, IPersistenceFileInterface persistenceFileInterface);

		/// <summary>
		/// Processes the given value and saves it under the given key into a persistence file.
		/// </summary>
        void SaveToInterface(string key, object value, Type typeOfValue, IPersistenceFileInterface persistenceFileInterface);

		/// <summary>
		/// Processes the given key before it is used with a persistence file.
		/// </summary>
        string ProcessKey(string key);
	}
}
