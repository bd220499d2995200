using UnityEngine;

namespace peldador.Utils.Text
{
	/// <summary>
	/// The room a text mesh was laid out with: its width, scale and number of lines, taken by
	/// TextMeshFormatter.GetTemplate so that later texts are fitted to it.
	/// </summary>
	public class TextMeshFormatTemplate
	{
		internal TextMeshFormatTemplate(float width, Vector3 scale, int numberOfLines)
		{
			Width = width;
			Scale = scale;
			NumberOfLines = numberOfLines;
		}

		/// <summary>
		/// Lines a text without line breaks is wrapped into.
		/// </summary>
		public int NumberOfLines { get; set; }

		internal float Width { get; private set; }

		internal Vector3 Scale { get; private set; }
	}
}
