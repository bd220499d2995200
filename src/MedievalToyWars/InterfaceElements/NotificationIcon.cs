using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
	/// <summary>
	/// Marks the "news" badge of a store tab, so the tab can find it among its children and show
	/// or hide it.
	/// </summary>
	public class NotificationIcon : MonoBehaviour
	{
	}
}
