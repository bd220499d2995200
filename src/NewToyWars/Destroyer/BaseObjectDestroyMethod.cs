using System;
using UnityEngine;

namespace peldador.NewToyWars.Destroyer
{
	/// <summary>
	/// How an object goes away when its work is done: Destroy tells the listeners, then removes
	/// the object in the way of the subclass.
	/// </summary>
	public abstract class BaseObjectDestroyMethod : MonoBehaviour
	{
		/// <summary>
		/// Raised by Destroy before the object is removed; not Unity's OnDestroy message.
		/// </summary>
		public event Action<BaseObjectDestroyMethod> OnDestroy;

		public void Destroy()
		{
			if (OnDestroy != null)
			{
				OnDestroy(this);
			}
			DestroyObject();
		}

		protected abstract void DestroyObject();
	}
}
