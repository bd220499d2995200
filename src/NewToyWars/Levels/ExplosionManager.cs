using System.Collections.Generic;
using peldador.NewToyWars.Levels.Elements;
using UnityEngine;

namespace peldador.NewToyWars.Levels
{
    public static class ExplosionManager
    {
        public delegate void ExplosionMakeHandler(Vector3 position, float radius);

        public static event ExplosionManager.ExplosionMakeHandler OnExplode;

        /// <summary>
        /// Método que irá criar uma explosão dentro do mundo físico.
        /// Seus efeitos irão ser aplicados em todos os objetos dentro do efeito
        /// que tiver o componente <see cref="peldador.NewToyWars.Levels.Elements.ExplosionReceiver"/>
        /// </summary>
        /// <param name="position">Posição da explosão</param>
        /// <param name="radius">Raio da explosão</param>
        public static void Make(Vector3 position, float radius)
        {
            // Objects with several colliders show up more than once, so the set makes sure each
            // receiver gets the explosion only once.
            Collider[] colliders = UnityEngine.Physics.OverlapSphere(position, radius);
            var hashSet = new HashSet<ExplosionReceiver>();

            for (int i = 0; i < colliders.Length; i++)
            {
                Collider collider = colliders[i];
                ExplosionReceiver component = collider.GetComponent<ExplosionReceiver>();

                if (component != null && hashSet.Add(component))
                {
                    component.ExplosionReceived(position, radius);
                }
            }

            // Listeners are told after all the receivers have been handled.
            if (ExplosionManager.OnExplode != null)
            {
                ExplosionManager.OnExplode(position, radius);
            }
        }
    }
}
