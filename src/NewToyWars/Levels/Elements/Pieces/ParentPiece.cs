using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements.Pieces
{
    /// <summary>
    /// Peça que define outro objeto como a raiz da hierarquia de um objeto, quando ele está destruído.
    /// </summary>
    [DisallowMultipleComponent]
	public class ParentPiece : BasePiece
	{
		[SerializeField]
		private Transform _parentToAttach;

		private Transform mOldParent;

		protected override void Awake()
		{
			base.Awake();
		}

		public override void CustomizedUndo()
		{
			transform.parent = mOldParent;
		}

		public override void CustomizedRun(PieceActionPayload actionPayload)
		{
			mOldParent = transform.parent;
			// Reparenting keeps the world position, so only the hierarchy changes.
			transform.parent = _parentToAttach;
		}
	}
}
