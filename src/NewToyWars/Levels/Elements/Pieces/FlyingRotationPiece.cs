using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements.Pieces
{
	/// <summary>
	/// Peça que aplica uma rotação a uma peça (<see cref="peldador.NewToyWars.Levels.Elements.Pieces.FlyingPiece"/>) baseado em um torque
	/// </summary>
	[DisallowMultipleComponent]
	public class FlyingRotationPiece : FlyingPiece
	{
		/// <summary>
		/// Quaternion que representa a rotação antes de ser rotacionado.
		/// </summary>
		private Quaternion mOldRotation;

		public override void CustomizedUndo()
		{
			transform.rotation = mOldRotation;
			// The rotation is restored first, then the base class removes the Rigidbody and
			// restores the position.
			base.CustomizedUndo();
		}

		public override void CustomizedRun(PieceActionPayload actionPayload)
		{
			mOldRotation = transform.rotation;
			base.CustomizedRun(actionPayload);
			// Torque goes on after the base class has made the body non-kinematic; a kinematic
			// body would ignore it.
			rigidbody.AddTorque(actionPayload.TorqueData);
		}
	}
}
