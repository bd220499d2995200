using System;
using System.Collections.Generic;
using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Runs actions after intervals of game time, a number of times or until removed. Schedules
	/// are found again by their action (a method group gives an equal delegate) to be removed or
	/// paused.
	/// </summary>
	public static class GameTimeScheduler
	{
		public enum ScheduleType
		{
			/// <summary>
			/// Scaled game time (Time.deltaTime).
			/// </summary>
			Normal
		}

		private class Runner : MonoBehaviour
		{
			public readonly List<SchedulePayload> Payloads = new List<SchedulePayload>();

			private void Update()
			{
				foreach (SchedulePayload payload in Payloads.ToArray())
				{
					if (!payload.IsStopped && !payload.IsPaused)
					{
						payload.Advance(Time.deltaTime);
					}
				}
				Payloads.RemoveAll(payload => payload.IsStopped);
			}
		}

		private static Runner _sRunner = null;

		/// <summary>
		/// Nothing can be scheduled until this runs.
		/// </summary>
		public static void Initialize()
		{
			GameObject runnerObject = new GameObject(typeof(GameTimeScheduler).Name);
			UnityEngine.Object.DontDestroyOnLoad(runnerObject);
			_sRunner = runnerObject.AddComponent<Runner>();
		}

		/// <summary>
		/// Runs the action after each interval, repetitions times.
		/// </summary>
		public static SchedulePayload Schedule(ScheduleType scheduleType, Action action, uint repetitions, float interval)
		{
			return Add(new SchedulePayload(action, interval, repetitions, false));
		}

		/// <summary>
		/// Runs the action after each interval until it is removed or stopped.
		/// </summary>
		public static SchedulePayload Schedule(ScheduleType scheduleType, Action action, float interval)
		{
			return Add(new SchedulePayload(action, interval, 0, true));
		}

		/// <summary>
		/// Stops every pending schedule of the action.
		/// </summary>
		public static void RemoveAll(Action action)
		{
			foreach (SchedulePayload payload in _sRunner.Payloads)
			{
				if (payload.Action.Equals(action))
				{
					payload.Stop();
				}
			}
		}

		/// <summary>
		/// A paused schedule keeps its elapsed time until it is resumed.
		/// </summary>
		public static void SetPause(Action action, bool isPaused)
		{
			foreach (SchedulePayload payload in _sRunner.Payloads)
			{
				if (payload.Action.Equals(action))
				{
					payload.IsPaused = isPaused;
				}
			}
		}

		private static SchedulePayload Add(SchedulePayload payload)
		{
			_sRunner.Payloads.Add(payload);
			return payload;
		}
	}
}
