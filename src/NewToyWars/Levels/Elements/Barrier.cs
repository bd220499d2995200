/*
 * Caches its required BoxCollider on Awake, which also runs in edit mode because of
 * ExecuteInEditMode.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements
{
    [ExecuteInEditMode]
	[RequireComponent(typeof(BoxCollider))]
	public class Barrier : MonoBehaviour
	{
		private BoxCollider mBoxCollider;

		private void Awake()
		{
			this.mBoxCollider = base.GetComponent<BoxCollider>();
		}
	}
}
