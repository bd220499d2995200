/*
 * Reads check mValues first, then the file interface, and cache any value found there. Writes only
 * update mValues and mPendingWrites, and Save replays those writes through the post-processor
 * before saving the file. Every key goes through mPostProcessor.ProcessKey before the file
 * interface sees it. Deletes act on the cache, the pending writes and the file together.
 */
using System;
using System.Collections.Generic;

namespace peldador.Utils.Persistence
{
	/// <summary>
	/// Keeps the values in memory: a key is read through the post-processor on its first access,
	/// and the values written are handed to the file interface only on Save.
	/// </summary>
	public class BufferedPersistenceManager : PersistenceManager
	{
		private readonly IPersistenceFileInterface mFileInterface;
		private readonly IPersistenceManagerPostProcessor mPostProcessor;
		private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
		/// <summary>
		/// Type each unsaved key was last set as, so that Save stores the value as the type it was
		/// written with.
		/// </summary>
		private readonly Dictionary<string, Type> mPendingWrites = new Dictionary<string, Type>();

		public BufferedPersistenceManager(IPersistenceFileInterface fileInterface, IPersistenceManagerPostProcessor postProcessor)
		{
			mFileInterface = fileInterface;
			mPostProcessor = postProcessor;
		}

		private T GetValue<T>(string key, T defaultValue)
		{
			object value;
			if (mValues.TryGetValue(key, out value))
			{
				// A key must be read as the type it was cached as; for example, an int set by
				// SetInt32 and read by GetFloat fails this unboxing cast.
				return (T)value;
			}

			// A missing key gives the default without caching it, as callers pass different defaults.
			if (!mFileInterface.HasKey(mPostProcessor.ProcessKey(key)))
			{
				return defaultValue;
			}

			// Whatever the post-processor returns is cached, including a default it falls back to
			// when the stored value cannot be read.
			value = mPostProcessor.ProcessFromInterface(key, defaultValue, typeof(T), mFileInterface);
			mValues[key] = value;
			return (T)value;
		}

		private void SetValue<T>(string key, T value)
		{
			mValues[key] = value;
			mPendingWrites[key] = typeof(T);
		}

		public override bool HasKey(string key)
		{
			// Keys set but not yet saved count as present because they are already in mValues.
			return mValues.ContainsKey(key) || mFileInterface.HasKey(mPostProcessor.ProcessKey(key));
		}

		public override float GetFloat(string key, float defaultValue)
		{
			return GetValue(key, defaultValue);
		}

		public override int GetInt32(string key, int defaultValue)
		{
			return GetValue(key, defaultValue);
		}

		public override string GetString(string key, string defaultValue)
		{
			return GetValue(key, defaultValue);
		}

		public override void SetFloat(string key, float value)
		{
			SetValue(key, value);
		}

		public override void SetInt32(string key, int value)
		{
			SetValue(key, value);
		}

		public override void SetString(string key, string value)
		{
			SetValue(key, value);
		}

		public override void DeleteKey(string key)
		{
			mValues.Remove(key);
			// Dropping the pending write keeps a later Save from writing the key back after the
			// file has deleted it.
			mPendingWrites.Remove(key);
			mFileInterface.DeleteKey(mPostProcessor.ProcessKey(key));
		}

		public override void DeleteAll()
		{
			mValues.Clear();
			mPendingWrites.Clear();
			mFileInterface.DeleteAll();
		}

		public override void Save()
		{
			foreach (KeyValuePair<string, Type> pendingWrite in mPendingWrites)
			{
				// mValues holds every pending key, because SetValue adds to both dictionaries and
				// the deletes remove from both.
				mPostProcessor.SaveToInterface(pendingWrite.Key, mValues[pendingWrite.Key], pendingWrite.Value, mFileInterface);
			}

			mPendingWrites.Clear();
			// The file's own Save runs only after all pending values have been handed to it.
			mFileInterface.Save();
		}
	}
}
