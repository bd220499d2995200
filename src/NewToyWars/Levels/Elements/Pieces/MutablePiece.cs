using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements.Pieces
{
    /// <summary>
    /// Peça que muda o índice do sprite, gerando a aparência de que ela foi danificada.
    /// O objeto com esta peça precisa ter um componente tk2dSprite.
    /// </summary>
    [DisallowMultipleComponent]
	public class MutablePiece : BasePiece
	{
		[SerializeField]
		private int _spriteIndex;

		private tk2dBaseSprite mSprite;

		private int mOldSpriteIndex;

		protected override void Awake()
		{
			base.Awake();
			this.mSprite = base.GetComponent<tk2dBaseSprite>();
		}

		public override void CustomizedUndo()
		{
			this.mSprite.spriteId = mOldSpriteIndex;
		}

		public override void CustomizedRun(PieceActionPayload actionPayload)
		{
			// The current sprite id is saved so that Undo can restore the exact frame.
			this.mOldSpriteIndex = this.mSprite.spriteId;
			this.mSprite.spriteId = this._spriteIndex;
		}
	}
}
