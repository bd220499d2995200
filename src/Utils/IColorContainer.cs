using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Represents a generic contract for a color container.
	/// </summary>
	public interface IColorContainer
	{
		/// <summary>
		/// Current color contained.
		/// </summary>
		Color Color { get; set; }
	}
}
