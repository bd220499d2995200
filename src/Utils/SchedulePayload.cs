using System;

namespace peldador.Utils
{
	/// <summary>
	/// One action scheduled by the GameTimeScheduler: it runs after each interval of game time,
	/// a given number of times or until stopped.
	/// </summary>
	public class SchedulePayload
	{
		private readonly Action mAction;
		private readonly float mInterval;
		private readonly bool mRepeatsForever;
		private uint mRemainingRepetitions;
		private float mElapsedTime;

		internal SchedulePayload(Action action, float interval, uint repetitions, bool repeatsForever)
		{
			mAction = action;
			mInterval = interval;
			mRemainingRepetitions = repetitions;
			mRepeatsForever = repeatsForever;
			IsStopped = !repeatsForever && repetitions == 0;
		}

		internal Action Action
		{
			get { return mAction; }
		}

		internal bool IsStopped { get; private set; }

		internal bool IsPaused { get; set; }

		/// <summary>
		/// The action does not run again.
		/// </summary>
		public void Stop()
		{
			IsStopped = true;
		}

		internal void Advance(float deltaTime)
		{
			mElapsedTime += deltaTime;
			while (!IsStopped && !IsPaused && mElapsedTime >= mInterval)
			{
				mElapsedTime -= mInterval;
				if (!mRepeatsForever && --mRemainingRepetitions == 0)
				{
					IsStopped = true;
				}
				mAction();
			}
		}
	}
}
