using System;
using System.Security.Cryptography;
using System.Text;

namespace peldador.Utils.Security
{
	/// <summary>
	/// AES with a key and an initialization vector derived from the given strings. The same text
	/// always gives the same cipher text, so encrypted keys can be looked up.
	/// </summary>
	public class SymmetricCryptoProcessor : ICryptoProcessor
	{
		private readonly byte[] mKey;
		private readonly byte[] mVector;

		public SymmetricCryptoProcessor(string key, string vector)
		{
			mKey = SHA256.HashData(Encoding.UTF8.GetBytes(key));
			mVector = MD5.HashData(Encoding.UTF8.GetBytes(vector));
		}

		public string Decrypt(string value)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = mKey;
				return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(value), mVector));
			}
		}

		public string Encrypt(string value)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = mKey;
				return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(value), mVector));
			}
		}
	}
}
