using System.IO;

namespace peldador.Utils
{
	public static class StringExtensions
	{
		/// <summary>
		/// Joins the texts one per line, e.g. ("NEW HAT", "HAT!") gives "NEW HAT\nHAT!".
		/// </summary>
		public static string ConcatenateWithLineBreaks(params string[] texts)
		{
			return string.Join("\n", texts);
		}

		/// <summary>
		/// Drops the last extension of a file name, e.g. "alarm.wav" gives "alarm"; a name without
		/// one is returned as it is.
		/// </summary>
		public static string RemoveExtension(this string fileName)
		{
			return Path.ChangeExtension(fileName, null);
		}
	}
}
