using System.Collections.Generic;
using UnityEngine;

namespace peldador.Utils.Pause
{
	/// <summary>
	/// Pauses the game under an open view: freezes the moving rigidbodies and pauses the
	/// PausableBehaviours (those of the PausableBehaviourGroups included). Pause and Resume come
	/// in pairs; the game resumes when the last pause is resumed.
	/// </summary>
	public class PhysicsPauseManager : MonoBehaviour
	{
		private static PhysicsPauseManager _sInstance = null;

		private int mPauseCount;
		private readonly Dictionary<Rigidbody, Vector3> mFrozenBodies = new Dictionary<Rigidbody, Vector3>();
		private readonly List<PausableBehaviour> mPausedBehaviours = new List<PausableBehaviour>();

		public static PhysicsPauseManager Instance
		{
			get { return _sInstance; }
		}

		/// <summary>
		/// Instance is null until this runs.
		/// </summary>
		public static void Initialize()
		{
			GameObject managerObject = new GameObject(typeof(PhysicsPauseManager).Name);
			UnityEngine.Object.DontDestroyOnLoad(managerObject);
			_sInstance = managerObject.AddComponent<PhysicsPauseManager>();
		}

		public void Pause()
		{
			mPauseCount++;
			if (mPauseCount > 1)
			{
				return;
			}
			foreach (Rigidbody body in FindObjectsOfType<Rigidbody>())
			{
				if (!body.isKinematic)
				{
					mFrozenBodies[body] = body.velocity;
					body.isKinematic = true;
				}
			}
			mPausedBehaviours.AddRange(FindObjectsOfType<PausableBehaviour>());
			foreach (PausableBehaviourGroup group in FindObjectsOfType<PausableBehaviourGroup>())
			{
				mPausedBehaviours.AddRange(group.GetPausableBehaviours());
			}
			foreach (PausableBehaviour pausableBehaviour in mPausedBehaviours)
			{
				pausableBehaviour.SetPaused(true);
			}
		}

		/// <summary>
		/// A Resume with no Pause left does nothing.
		/// </summary>
		public void Resume()
		{
			if (mPauseCount == 0)
			{
				return;
			}
			mPauseCount--;
			if (mPauseCount > 0)
			{
				return;
			}
			foreach (KeyValuePair<Rigidbody, Vector3> frozenBody in mFrozenBodies)
			{
				// Bodies destroyed during the pause are left out.
				if (frozenBody.Key != null)
				{
					frozenBody.Key.isKinematic = false;
					frozenBody.Key.velocity = frozenBody.Value;
				}
			}
			mFrozenBodies.Clear();
			foreach (PausableBehaviour pausableBehaviour in mPausedBehaviours)
			{
				if (pausableBehaviour != null)
				{
					pausableBehaviour.SetPaused(false);
				}
			}
			mPausedBehaviours.Clear();
		}
	}
}
