/*
 * Sends typed text to a tk2dTextMesh: Type appends one character and TypeAllString replaces the
 * whole text, each then calling Commit.
 */
using peldador.Utils.Typing;

namespace peldador.tk2d
{
	/// <summary>
	/// Types into a 2D Toolkit text mesh.
	/// </summary>
	public class tk2dTypingMethod : ITypingMethod
	{
		private readonly tk2dTextMesh mTextMesh;

		public tk2dTypingMethod(tk2dTextMesh textMesh)
		{
			mTextMesh = textMesh;
		}

		public void Type(char charToType)
		{
			mTextMesh.text += charToType;
			mTextMesh.Commit();
		}

		public void TypeAllString(string stringToType)
		{
			mTextMesh.text = stringToType;
			mTextMesh.Commit();
		}
	}
}
