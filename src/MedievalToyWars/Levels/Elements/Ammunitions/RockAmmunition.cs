/*
 * Pooled ammunition that starts with two instances from its prefab path. When it explodes, it
 * places a weak explosion under the same parent at its own position, one unit lower on z.
 */
using UnityEngine;
using peldador.MedievalToyWars.Effects;
using peldador.NewToyWars.Levels.Elements;
using peldador.Utils;

namespace peldador.MedievalToyWars.Levels.Elements.Ammunitions
{
	[PoolElementDescriptor("Prefabs/Ammunitions/RockAmmunition", initialPoolCapacity:2)]
	public class RockAmmunition : ExplosiveAmmunition 
	{
		#region Methods
		
		protected override void OnExplode()
		{
			var explosion = ExplosionEffectGenerator.GetExplosion(ExplosionTypes.WeakExplosion, transform.parent);
			explosion.Run(new Vector3(transform.position.x, transform.position.y, transform.position.z - 1));
		}

		#endregion
	}
}
