using System.Collections.Generic;
using peldador.NewToyWars.Levels.Elements.Pieces;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements
{
    /// <summary>
    /// Controla toda a ação de cominuição de um objeto,
    /// chamando todas as peças que devem ser exibidas assim que o objeto é destruído.
    /// </summary>
	[DisallowMultipleComponent]
	public class PieceManager : MonoBehaviour
	{
		/// <summary>
		/// Method that runs all pieces. After the first call, all the next calls are ignored. Undo this action to enable a new call.
		/// </summary>
		public void RunAllPieces(PieceActionPayload payload)
		{
			RunPiecesFiltering((basePiece) => true, payload);
		}

		public void UndoAllPieces()
		{
			UndoPiecesFiltering((basePiece) => true);
		}

		public void RunPiecesFiltering(System.Predicate<BasePiece> filter, PieceActionPayload payload)
		{
			foreach (BasePiece piece in FilterPieces(filter))
			{
                RunPiece(piece, payload);
			}
		}

		public void UndoPiecesFiltering(System.Predicate<BasePiece> filter)
		{
			// Inactive pieces are included, since a hideable piece deactivates its own object.
			foreach (BasePiece piece in GetComponentsInChildren<BasePiece>(true).Where(filter))
			{
				UndoPiece(piece);
			}
		}

		public void RunPiece(BasePiece piece, PieceActionPayload payload)
		{
			piece.Run(payload);
		}

		public void UndoPiece(BasePiece basePiece)
		{
			basePiece.Undo();
		}

		/// <summary>
		/// Each piece gets its own payload built from the piece itself, for example a direction
		/// that depends on where the piece is.
		/// </summary>
		public void RunAllPiecesWithGenerator(System.Func<BasePiece, PieceActionPayload> payloadGenerator)
		{
			RunAllPiecesWithGenerator(basePiece => true, payloadGenerator);
		}

		public void RunAllPiecesWithGenerator(System.Predicate<BasePiece> filter, System.Func<BasePiece, PieceActionPayload> payloadGenerator)
		{
			// Includes pieces on this object and on inactive children are skipped, because
			// GetComponentsInChildren is called without includeInactive.
			var filteredEnumerable = GetComponentsInChildren<BasePiece>().Where(filter);

			foreach (BasePiece piece in filteredEnumerable)
			{
				RunPiece(piece, payloadGenerator.Invoke(piece));
			}
		}

		private IEnumerable<BasePiece> FilterPieces(System.Predicate<BasePiece> filter)
		{
			foreach (BasePiece basePiece in this.GetComponentsInChildren<BasePiece>().Where(filter))
			{
				yield return basePiece;
			}
		}
	}
}
