/*
 * Pooled effect that, when run, plays the sprite clip named after ArcaneEffects.ArcaneNormal;
 * Awake caches the animator that the required component guarantees.
 */
using peldador.NewToyWars.Effects;
using peldador.Utils;
using UnityEngine;
namespace peldador.MedievalToyWars.Effects
{
	[RequireComponent(typeof(tk2dSpriteAnimator))]
	[PoolElementDescriptor("Prefabs/Effects/Arcane", 5, null)]
	public class ArcaneEffect : BaseEffect
	{
		#region Initialization
		private tk2dSpriteAnimator mSpriteAnimator;
		
		private void Awake()
		{
			mSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
		}
		#endregion
		
		#region BaseEffect implementation
		protected override void CustomizedRun()
		{
			mSpriteAnimator.Play(ArcaneEffects.ArcaneNormal.ToString());
		}
		#endregion
	}
}
