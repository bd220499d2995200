using System;
using System.Globalization;
using System.Security.Cryptography;
using peldador.Utils.Security;

namespace peldador.Utils.Persistence
{
	/// <summary>
	/// Stores every value as an encrypted string and parses it back to the requested type; with
	/// key processing on, the keys are encrypted too.
	/// </summary>
	public class SafePersistenceManagerPostProcessor : IPersistenceManagerPostProcessor
	{
		private readonly ICryptoProcessor mCryptoProcessor;
		private readonly bool mProcessKeys;

		public SafePersistenceManagerPostProcessor(ICryptoProcessor cryptoProcessor, bool processKeys)
		{
			mCryptoProcessor = cryptoProcessor;
			mProcessKeys = processKeys;
		}

		public object ProcessFromInterface(string key, object defaultValue, Type typeOfValue, IPersistenceFileInterface persistenceFileInterface)
		{
			string processedKey = ProcessKey(key);
			if (!persistenceFileInterface.HasKey(processedKey))
			{
				return defaultValue;
			}

			// A value that cannot be decrypted or parsed (edited by hand) reads as the default.
			try
			{
				string value = mCryptoProcessor.Decrypt(persistenceFileInterface.GetString(processedKey, null));
				return Convert.ChangeType(value, typeOfValue, CultureInfo.InvariantCulture);
			}
			catch (Exception exception) when (exception is CryptographicException || exception is FormatException)
			{
				return defaultValue;
			}
		}

		public void SaveToInterface(string key, object value, Type typeOfValue, IPersistenceFileInterface persistenceFileInterface)
		{
			persistenceFileInterface.SetString(ProcessKey(key), mCryptoProcessor.Encrypt(Convert.ToString(value, CultureInfo.InvariantCulture)));
		}

		public string ProcessKey(string key)
		{
			return mProcessKeys ? mCryptoProcessor.Encrypt(key) : key;
		}
	}
}
