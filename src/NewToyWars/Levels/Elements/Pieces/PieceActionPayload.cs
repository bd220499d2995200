using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements.Pieces
{
	/// <summary>
	/// What a piece needs to act when its object is destroyed: the blast that throws it, the mass it
	/// gets and the torque that spins it. Pieces that only hide or change sprite ignore it.
	/// </summary>
	public class PieceActionPayload
	{
		/// <summary>
		/// No blast, no mass, no torque, for pieces that need nothing from the payload.
		/// </summary>
		public static readonly PieceActionPayload EMPTY = new PieceActionPayload(null, 0f, Vector3.zero);

		private ExplosionData _mExplosionData;

		private float _mMass;

		private Vector3 _mTorqueData;

		public PieceActionPayload(ExplosionData explosionData, float mass, Vector3 torqueData)
		{
			_mExplosionData = explosionData;
			_mMass = mass;
			_mTorqueData = torqueData;
		}

		public ExplosionData ExplosionData
		{
			get { return _mExplosionData; }
		}

		public float Mass
		{
			get { return _mMass; }
		}

		public Vector3 TorqueData
		{
			get { return _mTorqueData; }
		}
	}
}
