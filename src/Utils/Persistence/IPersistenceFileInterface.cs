/*
 * Key-value persistence over float, int and string entries, with getters that take a default
 * value, a key check, deletion of one key or all keys, and an explicit Save.
 */
using UnityEngine;

namespace peldador.Utils.Persistence
{
	public interface IPersistenceFileInterface
	{
		bool HasKey (string key);

		float GetFloat (string key, float defaultValue);

		int GetInt32 (string key, int defaultValue);

		string GetString (string key, string defaultValue);

		void SetFloat (string key, float value);

		void SetInt32 (string key, int value);

		void SetString (string key, string value);

		void DeleteAll ();

		void DeleteKey (string key);

		void Save ();
	}
}
