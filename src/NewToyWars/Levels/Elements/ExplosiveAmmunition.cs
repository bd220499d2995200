using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements
{
	/// <summary>
	/// Munição que pode explodir sob determinadas condições, sendo padrão a colisão com algum elemento sólido.
	/// A criação de uma explosão é feita através da chamada do método <see cref="peldador.NewToyWars.Levels.ExplosionManager.Make"/>
	/// </summary>
	[DisallowMultipleComponent]
	public abstract class ExplosiveAmmunition : Ammunition
	{
		[SerializeField]
		private float _explosionRadius;

		private bool mAlreadyExploded;

		protected ExplosiveAmmunition()
		{
		}

		protected override void Awake()
		{
			base.Awake();
			OnCollided += AmmunitionOnCollided;
		}

		/// <summary>
		/// Resets the flag on enable, so a pooled shell that is reused can explode again.
		/// </summary>
		private void OnEnable()
		{
			this.mAlreadyExploded = false;
		}

		/// <summary>
		/// Only the first collision explodes. The explosion sits halfway between the shell's centre
		/// and the centre of the bounding box of the contact points.
		/// </summary>
		private void AmmunitionOnCollided(Ammunition ammunition, Collision collision)
		{
			if (!mAlreadyExploded)
			{
				mAlreadyExploded = true;

				// Assumes the collision has at least one contact point.
				float minX = collision.contacts[0].point.x,
					maxX = minX,
					minY = collision.contacts[0].point.y,
					maxY = minY;

				for (int i = 1; i < collision.contacts.Length; i++)
				{
					minX = Mathf.Min(minX, collision.contacts[i].point.x);
					maxX = Mathf.Max(maxX, collision.contacts[i].point.x);
					minY = Mathf.Min(minY, collision.contacts[i].point.y);
					maxY = Mathf.Max(maxY, collision.contacts[i].point.y);
				}

				Vector3 position = new Vector3((minX + maxX) / 2, (minY + maxY) / 2, transform.position.z);

				ExplosionManager.Make((transform.position + position) / 2, this._explosionRadius);
				OnExplode();
				Destroy();
			}
		}

		/// <summary>
		/// Método que é chamado quando a munição explode.
		/// </summary>
		protected abstract void OnExplode();
	}
}
