/*
 * Immutable set of explosion parameters, fixed by the constructor. FlyingPiece reads them from a
 * piece payload and passes them in this order to Rigidbody.AddExplosionForce.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels
{
    /// <summary>
    /// Classe que encapsula os dados da explosão que retornará nos efeitos de cominuição 
    /// </summary>
	public class ExplosionData
	{
		private float _mForce;

		private Vector3 _mPosition;

		private float _mRadius;

		private float _mUpwardsModifier;

		/// <summary>
		/// Decides how Unity applies the force, for example as an impulse or as a direct velocity
		/// change.
		/// </summary>
		private ForceMode _mMode;

		public ExplosionData(float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode)
		{
			this._mForce = force;
			this._mPosition = position;
			this._mRadius = radius;
			this._mUpwardsModifier = upwardsModifier;
			this._mMode = mode;
		}

		public float Force
		{
			get
			{
				return this._mForce;
			}
		}

		public Vector3 Position
		{
			get
			{
				return this._mPosition;
			}
		}

		public float Radius
		{
			get
			{
				return this._mRadius;
			}
		}

		public float UpwardsModifier
		{
			get
			{
				return this._mUpwardsModifier;
			}
		}

		public ForceMode Mode
		{
			get
			{
				return this._mMode;
			}
		}
	}
}
