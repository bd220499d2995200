using System.Text;
using UnityEngine;

namespace peldador.Utils.Text
{
	/// <summary>
	/// Fits texts into the room a text mesh was laid out with: wraps them into its number of lines
	/// and scales them down when they would be wider.
	/// </summary>
	public static class TextMeshFormatter
	{
		/// <summary>
		/// Takes the room of the text mesh as it is now.
		/// </summary>
		public static TextMeshFormatTemplate GetTemplate(ITextMesh textMesh)
		{
			string text = textMesh.Text ?? "";
			return new TextMeshFormatTemplate(textMesh.GetEstimatedMeshBoundsForString(text).size.x, textMesh.Scale, text.Split('\n').Length);
		}

		/// <summary>
		/// Fits the text into the text mesh's current room.
		/// </summary>
		/// <param name="applyNow">Writes the text into the mesh; otherwise only prepares the mesh
		/// (scale and room for its characters) and returns the text, to be typed later.</param>
		/// <returns>The text with its line breaks.</returns>
		public static string FormatTextMeshFollowingTemplate(this ITextMesh textMesh, string text, bool applyNow)
		{
			return Format(textMesh, text, GetTemplate(textMesh), applyNow);
		}

		/// <summary>
		/// Fits the text into the room of the template and writes it into the text mesh.
		/// </summary>
		public static void FormatTextMeshFollowingTemplate(ITextMesh textMesh, string text, TextMeshFormatTemplate template)
		{
			Format(textMesh, text, template, true);
		}

		private static string Format(ITextMesh textMesh, string text, TextMeshFormatTemplate template, bool applyNow)
		{
			string formattedText = text.Contains("\n") ? text : WrapWords(text, template.NumberOfLines);

			// Measured at the template's scale, then shrunk on both axes alike until its widest line
			// fits the template's width.
			textMesh.Scale = template.Scale;
			float width = textMesh.GetEstimatedMeshBoundsForString(formattedText).size.x;
			float fit = width > template.Width && template.Width > 0F ? template.Width / width : 1F;
			textMesh.Scale = new Vector3(template.Scale.x * fit, template.Scale.y * fit, template.Scale.z);

			if (textMesh.MaxChars < formattedText.Length)
			{
				textMesh.MaxChars = formattedText.Length;
			}
			if (applyNow)
			{
				textMesh.Text = formattedText;
			}
			return formattedText;
		}

		/// <summary>
		/// Breaks the text between words into at most the given number of lines of about the same
		/// length.
		/// </summary>
		private static string WrapWords(string text, int numberOfLines)
		{
			string[] words = text.Split(' ');
			if (numberOfLines <= 1 || words.Length <= 1)
			{
				return text;
			}
			float lineLength = (float)text.Length / numberOfLines;
			var result = new StringBuilder(words[0]);
			int lines = 1, currentLineLength = words[0].Length;
			for (int i = 1; i < words.Length; i++)
			{
				if (lines < numberOfLines && currentLineLength + 1 + words[i].Length / 2F > lineLength)
				{
					result.Append('\n');
					lines++;
					currentLineLength = 0;
				}
				else
				{
					result.Append(' ');
					currentLineLength++;
				}
				result.Append(words[i]);
				currentLineLength += words[i].Length;
			}
			return result.ToString();
		}
	}
}
