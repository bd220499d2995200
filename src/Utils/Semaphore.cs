using System;

namespace peldador.Utils
{
	/// <summary>
	/// Counts locks taken by independent users; it is locked while any lock is held.
	/// </summary>
	public class Semaphore
	{
		private int mLocks;
		private Action mOnUnlocked;

		/// <summary>
		/// onUnlocked, when given, runs each time the last lock is removed.
		/// </summary>
		public Semaphore(Action onUnlocked = null)
		{
			mOnUnlocked = onUnlocked;
		}

		public bool IsLocked
		{
			get { return mLocks > 0; }
		}

		public void AddLock()
		{
			mLocks++;
		}

		/// <summary>
		/// Removing with no lock held leaves it unlocked.
		/// </summary>
		public void RemoveLock()
		{
			if (mLocks > 0)
			{
				mLocks--;

				if (mLocks == 0 && mOnUnlocked != null)
				{
					mOnUnlocked();
				}
			}
		}
	}
}
