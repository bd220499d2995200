using System;
using System.Collections.Generic;
using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Runs actions once, in the frame after the one they are scheduled in.
	/// </summary>
	public static class NextFrameScheduler
	{
		private class Runner : MonoBehaviour
		{
			public readonly List<KeyValuePair<int, Action>> Actions = new List<KeyValuePair<int, Action>>();

			private void Update()
			{
				List<KeyValuePair<int, Action>> dueActions = Actions.FindAll(action => action.Key < Time.frameCount);
				Actions.RemoveAll(action => action.Key < Time.frameCount);
				foreach (KeyValuePair<int, Action> dueAction in dueActions)
				{
					dueAction.Value();
				}
			}
		}

		private static Runner _sRunner = null;

		/// <summary>
		/// Nothing can be scheduled until this runs.
		/// </summary>
		public static void Initialize()
		{
			GameObject runnerObject = new GameObject(typeof(NextFrameScheduler).Name);
			UnityEngine.Object.DontDestroyOnLoad(runnerObject);
			_sRunner = runnerObject.AddComponent<Runner>();
		}

		public static void Schedule(Action action)
		{
			_sRunner.Actions.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
		}
	}
}
