/*
 * A pooled effect that plays its first child particle system when BaseEffect runs it; the system
 * is cached once in Awake.
 */
using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Effects;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Effects
{
    [PoolElementDescriptor("Prefabs/Effects/GnomeComeIn", 1)]
    public class GnomeComeInEffect : BaseEffect
    {
        private ParticleSystem mParticleSystem;

        void Awake()
        {
            mParticleSystem = GetComponentInChildren<ParticleSystem>();
        }

        protected override void CustomizedRun()
        {
            mParticleSystem.Play();
        }
    }
}
