using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Represents a concrete model for a component of TextMesh and its related features.
	/// </summary>
	public interface ITextMesh: IScaleContainer, ITextContainer
	{
		/// <summary>
		/// Retrieves the estimated Bounds of a meshed text in the very last moment before it's applied.
		/// </summary>
		/// <returns>The estimated mesh bounds for string.</returns>
		/// <param name="text">Text.</param>
		Bounds GetEstimatedMeshBoundsForString (string text);

		/// <summary>
		/// The specification for the maximum amount of character allowed to be rendered by a TextMesh.
		/// This specification is very important to avoid undesired resize of the text mesh component
		/// when a text is been typed and changed.
		/// </summary>
		int MaxChars{ get; set; }
	}
}
