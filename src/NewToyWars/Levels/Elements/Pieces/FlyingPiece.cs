using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements.Pieces
{
    /// <summary>
    /// Uma peça que ganha um componente de rigidbody e é forçada a uma explosão (com a direção já informada)
    /// </summary>
    [DisallowMultipleComponent]
	public class FlyingPiece : BasePiece
	{
		private Vector3 mOriginalPosition;

		protected override void Awake()
		{
            // The kinematic Rigidbody is added in advance, so the piece stays still until it runs.
            this.gameObject.AddComponent<Rigidbody>();
			this.rigidbody.isKinematic = true;
			base.Awake();
		}

		public override void CustomizedUndo()
		{
			// Undo destroys the Rigidbody, so a later Run adds one again.
			Destroy(rigidbody);
			transform.position = mOriginalPosition;
		}

		public override void CustomizedRun(PieceActionPayload actionPayload)
		{
			// The position is saved before any force is applied, so Undo can put the piece back
			// where it was.
			this.mOriginalPosition = transform.position;
			ExplosionData explosionData = actionPayload.ExplosionData;
			if (this.rigidbody == null)
			{
				this.gameObject.AddComponent<Rigidbody>();
			}
			this.rigidbody.isKinematic = false;
			this.rigidbody.mass = actionPayload.Mass;
			this.rigidbody.Set2DMode();
			// The explosion force depends on distance, so pieces closer to Position fly off
			// harder.
			this.rigidbody.AddExplosionForce(explosionData.Force, explosionData.Position, explosionData.Radius, explosionData.UpwardsModifier, explosionData.Mode);
		}
	}
}
