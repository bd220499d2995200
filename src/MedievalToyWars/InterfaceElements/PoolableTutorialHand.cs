using peldador.NewToyWars.Destroyer;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
	/// <summary>
	/// A tutorial hand taken from a pool and given back to it when removed.
	/// </summary>
	[RequireComponent(typeof(BaseObjectDestroyMethod))]
	[PoolElementDescriptor("Prefabs/Interface/PoolableTutorialHand")]
	public class PoolableTutorialHand : TutorialHand
	{
		private BaseObjectDestroyMethod mObjectDestroyMethod;

		protected override void Awake()
		{
			base.Awake();
			mObjectDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
		}

		/// <summary>
		/// Stops its animation and goes back to the pool.
		/// </summary>
		public void Remove()
		{
			StopAllAnimations();
			mObjectDestroyMethod.Destroy();
		}
	}
}
