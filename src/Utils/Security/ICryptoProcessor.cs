namespace peldador.Utils.Security
{
    /// <summary>
    /// Represents a cryptography standard
    /// </summary>
    public interface ICryptoProcessor
    {
		/// <summary>
        /// Decrypts a string value using and algorithm provided in this class.
        /// </summary>
        /// <param name="value">Value to be decrypted.</param>
        /// <returns>The decrypted value.</returns>
        string Decrypt(string value);

        /// <summary>
        /// Encrypts a string value using and algorithm provided in this class.
        /// </summary>
        /// <param name="value">Value to be encrypted.</param>
        /// <returns>The encrypted value.</returns>
        string Encrypt(string value);
    }
}
