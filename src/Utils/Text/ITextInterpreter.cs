/*
 * Text reader: Begin with a text, then ask its size and fetch fragments to write one by one.
 */
using UnityEngine;

namespace peldador.Utils.Text
{
	public interface ITextInterpreter
	{
		void Begin(string text);
		int GetTextSize();
		string GetNextFragmentToWrite();
	}
}
