using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Represents a generic contract for a scale container.
	/// </summary>
    public interface IScaleContainer
    {
		/// <summary>
		/// Current scale stored.
		/// </summary>
        Vector3 Scale { get; set; }
    }
}
