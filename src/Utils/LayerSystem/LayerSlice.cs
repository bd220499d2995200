using UnityEngine;

namespace peldador.Utils.LayerSystem
{
	/// <summary>
	/// Marks the object that holds the content of a layer.
	/// </summary>
	public class LayerSlice : MonoBehaviour
	{
	}
}
