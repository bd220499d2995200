using System;
using UnityEngine;

namespace peldador.Utils.Pause
{
	/// <summary>
	/// Pause state of an object, set by the PhysicsPauseManager; the object's own behaviours
	/// read it and stop while it is paused.
	/// </summary>
	public class PausableBehaviour : MonoBehaviour
	{
		private bool mIsPaused;

		public event Action<PausableBehaviour> PauseStateChanged;

		public bool IsPaused
		{
			get { return mIsPaused; }
		}

		internal void SetPaused(bool isPaused)
		{
			if (mIsPaused == isPaused)
			{
				return;
			}
			mIsPaused = isPaused;
			OnPauseStateChanged();
			if (PauseStateChanged != null)
			{
				PauseStateChanged(this);
			}
		}

		/// <summary>
		/// Runs after each change of IsPaused, before PauseStateChanged is raised.
		/// </summary>
		protected virtual void OnPauseStateChanged()
		{
		}
	}
}
