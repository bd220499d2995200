using UnityEngine;

namespace peldador.NewToyWars.Effects
{
	/// <summary>
	/// An effect that plays the first particle system found on its object or its children.
	/// </summary>
	public class ParticleSystemEffect : BaseEffect
	{
		private ParticleSystem mParticleSystem;

		private void Awake()
		{
			mParticleSystem = GetComponentInChildren<ParticleSystem>();
		}

		protected override void CustomizedRun()
		{
			mParticleSystem.Play();
		}
	}
}
