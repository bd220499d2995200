/*
 * Makes an object's particle and trail effects start fresh each time the object is enabled and
 * vanish at once when it is disabled. Awake collects every ParticleSystem and TrailRenderer below
 * the object, including inactive ones, and saves each trail's configured time. OnDisable later
 * overwrites that time with zero, and OnEnable writes the saved value back.
 */
using UnityEngine;

namespace peldador.NewToyWars
{
    [DisallowMultipleComponent]
    public class ParticleCleaner : MonoBehaviour
    {
        private ParticleSystem[] mParticleSystems;
        private TrailRenderer[] mTrailRenderers;
        private float[] mTrailFadeTimes;

        private void Awake()
        {
            this.mParticleSystems = base.GetComponentsInChildren<ParticleSystem>(true);
            this.mTrailRenderers = base.GetComponentsInChildren<TrailRenderer>(true);
            // Index i here matches index i in mTrailRenderers; both arrays are built once in
            // Awake, so children added afterwards are never handled.
            this.mTrailFadeTimes = new float[this.mTrailRenderers.Length];
            for (int i = 0; i < this.mTrailRenderers.Length; i++)
            {
                this.mTrailFadeTimes[i] = this.mTrailRenderers[i].time;
            }
        }

        private void OnEnable()
        {
            for (int i = 0; i < this.mParticleSystems.Length; i++)
            {
                ParticleSystem particleSystem = this.mParticleSystems[i];
                particleSystem.Play();
            }
            for (int i = 0; i < this.mTrailRenderers.Length; i++)
            {
                this.mTrailRenderers[i].time = this.mTrailFadeTimes[i];
            }
        }

        private void OnDisable()
        {
            for (int i = 0; i < this.mParticleSystems.Length; i++)
            {
                ParticleSystem particleSystem = this.mParticleSystems[i];
                particleSystem.Stop();
                particleSystem.Clear();
            }
            for (int i = 0; i < this.mTrailRenderers.Length; i++)
            {
                TrailRenderer trailRenderer = this.mTrailRenderers[i];
                // A zero trail time makes existing trail points expire at once, so no old streak
                // is left when the object is enabled again.
                trailRenderer.time = 0f;
            }
        }
    }
}
