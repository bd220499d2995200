using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements.Pieces
{
    /// <summary>
    /// Peça que fica desativada depois da destruição
    /// </summary>
	[DisallowMultipleComponent]
	public class HideablePiece : BasePiece
	{
		public override void CustomizedRun(PieceActionPayload actionPayload)
		{
			// Deactivating the object keeps it in the hierarchy, so Undo can turn it back on.
			gameObject.SetActive(false);
		}

		public override void CustomizedUndo()
		{
			gameObject.SetActive(true);
		}
	}
}
