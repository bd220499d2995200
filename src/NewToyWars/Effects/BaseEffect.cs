using UnityEngine;

namespace peldador.NewToyWars.Effects
{
	/// <summary>
	/// A visual effect that plays at a point of the world. Subclasses play it in CustomizedRun. No
	/// Awake is declared here, so subclasses keep their own private one.
	/// </summary>
	public abstract class BaseEffect : MonoBehaviour
	{
		/// <summary>
		/// Moves the effect to position, then plays it.
		/// </summary>
		public void Run(Vector3 position)
		{
			transform.position = position;
			CustomizedRun();
		}

		protected abstract void CustomizedRun();
	}
}
