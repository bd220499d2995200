/*
 * Pooled crow-feather particle effect; all behaviour comes from ParticleSystemEffect.
 */
using peldador.NewToyWars.Effects;
using peldador.Utils;

namespace peldador.MedievalToyWars.Effects
{
    [PoolElementDescriptor("Prefabs/Effects/FeathersCrow", 5)]
    public class FeatherCrowEffect : ParticleSystemEffect
    {
    }
}
