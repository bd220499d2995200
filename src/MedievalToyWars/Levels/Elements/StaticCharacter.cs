using peldador.NewToyWars;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Elements.Pieces;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
	/// <summary>
	/// A character that stands still: a blast that reaches it while it is alive calls OnExplode,
	/// whose base kills it and throws its pieces. The object stays in the level, so the subclasses
	/// can go on animating the dead body.
	/// </summary>
	[RequireComponent(typeof(ExplosionReceiver))]
	[RequireComponent(typeof(PieceManager))]
	public abstract class StaticCharacter : Character
	{
		private PieceManager _mPieceManager;

		protected PieceManager PieceManager
		{
			get { return _mPieceManager; }
		}

		/// <summary>
		/// When true, a mirrored character is turned back to its unmirrored scale as it dies, before
		/// its pieces fly.
		/// </summary>
		protected virtual bool FixScaleOnExplode
		{
			get { return true; }
		}

		protected override void Awake()
		{
			base.Awake();

			_mPieceManager = GetComponent<PieceManager>();
			GetComponent<ExplosionReceiver>().OnExplosionReceived += OnExplosionReceived;
		}

		private void OnExplosionReceived(Vector3 point, float radius)
		{
			if (CurrentCharacterState == CharacterState.Alive)
			{
				OnExplode(point, radius);
			}
		}

		/// <summary>
		/// Overrides that do not call the base leave the character alive, as a golem's first blast
		/// does.
		/// </summary>
		protected virtual void OnExplode(Vector3 point, float radius)
		{
			Die();

			if (FixScaleOnExplode)
			{
				transform.Flip(Coordinate3D.X | Coordinate3D.Y | Coordinate3D.Z, false);
			}

			PieceManager.RunAllPieces(PiecesHelper.CreateDefaultActionPayload(point, radius));
		}
	}
}
