using System;

namespace peldador.Utils.Typing
{
	/// <summary>
	/// Types one char, or a whole string at once.
	/// </summary>
	public interface ITypingMethod
	{
		/// <summary>
		/// Processes the char.
		/// </summary>
		/// <param name="charToType">Char's value to type.</param>
		void Type(char charToType);

		/// <summary>
		/// Types all string.
		/// </summary>
		/// <param name="stringToType">String to type.</param>
		void TypeAllString(string stringToType);
	}
}
