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
		/// The explosion comes parented to parent and tagged with its type, ready to Run.
		/// </summary>
		public static ExplosionEffect GetExplosion(ExplosionTypes explosionType, Transform parent)
		{
			ExplosionEffect explosionEffect = PoolManager.Instance.PopWithoutPoolElementOutsideDatabase<ExplosionEffect>(GetPoolName(explosionType),
			                                                                                                              Folders.Prefabs + "/" + SpecialFolders.Explosions + "/" + explosionType,
			                                                                                                              GameConstants.NUMBER_OF_EXPLOSIONS_IN_POOL);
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
