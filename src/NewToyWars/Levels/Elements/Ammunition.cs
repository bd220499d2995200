using peldador.NewToyWars.Destroyer;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements
{
    /// <summary>
    /// Classe referente às munições que acontecem dentro da fase
    /// </summary>
    [DisallowMultipleComponent]
	[RequireComponent(typeof(BaseObjectDestroyMethod))]
	public class Ammunition : MonoBehaviour
	{
        /// <summary>
        /// Ammunition stays without a Rigidbody until it is launched, so it does not move before
        /// firing.
        /// </summary>
        public delegate void AmmunitionLaunchedHandler(Ammunition ammunition, Vector2 launchVelocity);
        public delegate void AmmunitionDestroyedHandler(Ammunition ammunition);
        public delegate void AmmunitionCollidedHandler(Ammunition ammunition, Collision collision);

		private BaseObjectDestroyMethod mObjectDestroyMethod;

		public event Ammunition.AmmunitionLaunchedHandler OnLaunch;
        public event Ammunition.AmmunitionCollidedHandler OnCollided;
        public event Ammunition.AmmunitionDestroyedHandler OnDestroyed;

        protected virtual void Awake()
		{
			this.mObjectDestroyMethod = base.GetComponent<BaseObjectDestroyMethod>();
		}

		private void OnCollisionEnter(Collision collision)
		{
            if (this.OnCollided != null)
            {
                this.OnCollided(this, collision);
            }
		}

		/// <summary>
		/// Faz a munição ser lançada de acordo com a velocidade estabelecida.
		/// NO caso, a munição ganha um componente de física (Rigidbody) e é aplicada uma velocidade inicial ao corpo físico.
		/// </summary>
		/// <param name="launchVelocity">Velocidade de lançamento</param>
		public void Launch(Vector2 launchVelocity)
		{
            // Launch adds a new Rigidbody each time, so it must be called once per shot; Destroy
            // removes the Rigidbody again.
            gameObject.AddComponent<Rigidbody>();
            rigidbody.Set2DMode();
            // Continuous detection keeps fast shots from passing through thin colliders between
            // physics steps.
            rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
			// VelocityChange sets the speed directly and ignores mass, so launchVelocity is the
			// starting velocity.
			rigidbody.AddForce(launchVelocity, ForceMode.VelocityChange);

			if (OnLaunch != null)
			{
				OnLaunch(this, launchVelocity);
			}
		}

        /// <summary>
        /// Deixa a munição destruída de acordo com o método colocado
        /// </summary>
		protected void Destroy()
		{
			// The Rigidbody is removed before the destroy method runs, so the remains no longer
			// move under physics.
			Destroy(gameObject.rigidbody);
			this.mObjectDestroyMethod.Destroy();

			if (OnDestroyed != null)
			{
				OnDestroyed(this);
			}
		}
	}
}
