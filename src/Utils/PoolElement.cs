using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Put by the PoolManager on every object of its pools.
	/// </summary>
	public class PoolElement : MonoBehaviour
	{
		internal PoolManager.Pool Pool;

		/// <summary>
		/// Gives the object back to its pool, inactive, ready to be popped again.
		/// </summary>
		public void OnPoolElementActionFinished()
		{
			Pool.Release(this);
		}
	}
}
