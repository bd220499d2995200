namespace peldador.Utils.Text
{
	/// <summary>
	/// Reads a plain text one character at a time.
	/// </summary>
	public class NormalTextInterpreter : ITextInterpreter
	{
		private string mText = "";
		private int mNextIndex;

		public void Begin(string text)
		{
			mText = text ?? "";
			mNextIndex = 0;
		}

		public int GetTextSize()
		{
			return mText.Length;
		}

		/// <summary>
		/// The next character, or null once the text is over.
		/// </summary>
		public string GetNextFragmentToWrite()
		{
			if (mNextIndex >= mText.Length)
			{
				return null;
			}
			return mText[mNextIndex++].ToString();
		}
	}
}
