using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements.Pieces
{
    /// <summary>
    /// Clasee que é referente a uma peça que é dividida quando o objeto que a contém é destruído.
    /// </summary>
	public abstract class BasePiece : MonoBehaviour
	{
        public abstract void CustomizedRun(PieceActionPayload actionPayload);

        public abstract void CustomizedUndo();

		/// <summary>
		/// Guards against running twice or undoing twice. Run and Undo must alternate for the
		/// Customized methods to be called.
		/// </summary>
		private bool mAlreadyRunning;

		protected BasePiece()
		{
		}

		protected virtual void Awake()
		{
			this.mAlreadyRunning = false;
		}

		public void Undo()
		{
			if (this.mAlreadyRunning)
			{
				this.mAlreadyRunning = false;
				CustomizedUndo();
			}
		}

		public void Run(PieceActionPayload actionPayload)
		{
			if (!this.mAlreadyRunning)
			{
				this.mAlreadyRunning = true;
				CustomizedRun(actionPayload);
			}
		}
	}
}
