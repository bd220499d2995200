using System.Collections.Generic;
using peldador.NewToyWars;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Effects
{
	/// <summary>
	/// Hands out explosion effects from one pool per explosion type, each made on first use from the
	/// prefab Prefabs/Explosions/&lt;type&gt; with NUMBER_OF_EXPLOSIONS_IN_POOL copies.
	/// </summary>
	public static class ExplosionEffectGenerator
	{
		/// <summary>
		/// The types whose pool exists in sPoolManager; a new pool manager starts with none.
		/// </summary>
		private static readonly HashSet<ExplosionTypes> sCreatedPools = new HashSet<ExplosionTypes>();

		private static PoolManager sPoolManager;

		/// <summary>
		/// The explosion comes parented to parent and tagged with its type, ready to Run.
		/// </summary>
		public static ExplosionEffect GetExplosion(ExplosionTypes explosionType, Transform parent)
		{
			if (sPoolManager != PoolManager.Instance)
			{
				sPoolManager = PoolManager.Instance;
				sCreatedPools.Clear();
			}

			string poolName = GetPoolName(explosionType);
			if (sCreatedPools.Add(explosionType))
			{
				ExplosionEffect prefab = Resources.Load<ExplosionEffect>(Folders.Prefabs + "/" + SpecialFolders.Explosions + "/" + explosionType);
				sPoolManager.CreatePool(poolName, prefab.gameObject, GameConstants.NUMBER_OF_EXPLOSIONS_IN_POOL);
			}

			ExplosionEffect explosionEffect = sPoolManager.PopWithoutPoolElementOutsideDatabase<ExplosionEffect>(poolName);
			explosionEffect.ExplosionType = explosionType;
			explosionEffect.transform.parent = parent;
			return explosionEffect;
		}

		private static string GetPoolName(ExplosionTypes explosionType)
		{
			return SpecialFolders.Explosions + "_" + explosionType;
		}
	}
}
