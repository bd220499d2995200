using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// A menu that an IMenuFabric creates and destroys.
	/// </summary>
	public class BaseMenuBehaviour : MonoBehaviour
	{
	}
}
