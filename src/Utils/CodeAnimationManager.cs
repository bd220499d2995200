using System.Collections.Generic;
using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Runs the active code animations each frame in game time (scaled by Time.timeScale) and
	/// raises their end.
	/// </summary>
	public class CodeAnimationManager : MonoBehaviour
	{
		private class ActiveAnimation
		{
			public AbstractCodeAnimation Animation;
			public object[] Targets;
			public float Elapsed;
			public bool Paused;
		}

		private static CodeAnimationManager _sInstance = null;

		private readonly List<ActiveAnimation> mActiveAnimations = new List<ActiveAnimation>();

		public static CodeAnimationManager Instance
		{
			get { return _sInstance; }
		}

		/// <summary>
		/// Instance is null until this runs.
		/// </summary>
		public static void Initialize()
		{
			GameObject managerObject = new GameObject(typeof(CodeAnimationManager).Name);
			UnityEngine.Object.DontDestroyOnLoad(managerObject);
			_sInstance = managerObject.AddComponent<CodeAnimationManager>();
		}

		/// <summary>
		/// Starts the animation from its beginning on the targets (sprites, text meshes or game
		/// objects, as the animation expects), restarting it if it was running.
		/// </summary>
		public void ActivateAnimation(AbstractCodeAnimation animation, params object[] targets)
		{
			ActivateAnimation(animation, targets, false);
		}

		/// <param name="startPaused">Keeps it still at its initial value until ResumeAnimation.</param>
		public void ActivateAnimation(AbstractCodeAnimation animation, object[] targets, bool startPaused)
		{
			StopAndRemoveAnimation(animation);
			var activeAnimation = new ActiveAnimation { Animation = animation, Targets = targets, Paused = startPaused };
			foreach (object target in targets)
			{
				animation.Prepare(target);
			}
			Apply(activeAnimation, animation.InitialValue);
			mActiveAnimations.Add(activeAnimation);
		}

		public void PauseAnimation(AbstractCodeAnimation animation)
		{
			ActiveAnimation activeAnimation = Find(animation);
			if (activeAnimation != null)
			{
				activeAnimation.Paused = true;
			}
		}

		public void ResumeAnimation(AbstractCodeAnimation animation)
		{
			ActiveAnimation activeAnimation = Find(animation);
			if (activeAnimation != null)
			{
				activeAnimation.Paused = false;
			}
		}

		/// <summary>
		/// Stops the animation where it is, without raising its end.
		/// </summary>
		public void StopAndRemoveAnimation(AbstractCodeAnimation animation)
		{
			mActiveAnimations.Remove(Find(animation));
		}

		private ActiveAnimation Find(AbstractCodeAnimation animation)
		{
			foreach (ActiveAnimation activeAnimation in mActiveAnimations)
			{
				if (activeAnimation.Animation == animation)
				{
					return activeAnimation;
				}
			}
			return null;
		}

		private void Update()
		{
			foreach (ActiveAnimation activeAnimation in mActiveAnimations.ToArray())
			{
				if (activeAnimation.Paused || !mActiveAnimations.Contains(activeAnimation))
				{
					continue;
				}
				// Its targets were destroyed, as with their scene: it ends unseen and calls no one.
				if (activeAnimation.Targets.Length > 0 && System.Array.TrueForAll(activeAnimation.Targets, target => target is UnityEngine.Object && (UnityEngine.Object)target == null))
				{
					mActiveAnimations.Remove(activeAnimation);
					continue;
				}
				AbstractCodeAnimation animation = activeAnimation.Animation;
				activeAnimation.Elapsed += Time.deltaTime;
				if (!animation.Loop && activeAnimation.Elapsed >= animation.Duration)
				{
					Apply(activeAnimation, animation.GetValueAt(animation.Duration));
					mActiveAnimations.Remove(activeAnimation);
					animation.RaiseAnimationEnded();
				}
				else
				{
					float time = animation.Loop && animation.Duration > 0F ? activeAnimation.Elapsed % animation.Duration : activeAnimation.Elapsed;
					Apply(activeAnimation, animation.GetValueAt(time));
				}
			}
		}

		/// <summary>
		/// Sets the value on each target still alive.
		/// </summary>
		private static void Apply(ActiveAnimation activeAnimation, System.ValueType value)
		{
			foreach (object target in activeAnimation.Targets)
			{
				if (target == null || (target is UnityEngine.Object && (UnityEngine.Object)target == null))
				{
					continue;
				}
				activeAnimation.Animation.Apply(target, value);
			}
		}
	}
}
