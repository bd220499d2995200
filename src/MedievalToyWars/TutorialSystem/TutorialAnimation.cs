/*
 * Plays one named Animator state for a tutorial prefab and raises start and end events. Play hides
 * all child renderers, enables the Animator, plays the state named after TutorialToPlay and fires
 * AnimationStarted, then shows the renderers again one frame later. Stop only disables the
 * Animator. Calling OnAnimationEnd raises AnimationEnded.
 */
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.TutorialSystem
{
	[RequireComponent(typeof(Animator))]
	[DisallowMultipleComponent]
	public class TutorialAnimation : MonoBehaviour
	{
		private Animator mAnimator;
		private bool mIsPlaying;
		private Tutorials? _mTutorialToPlay;

		public delegate void TutorialAnimationHandler(TutorialAnimation tutorial);
		
		public Tutorials TutorialToPlay
		{
			// Reading falls back to Ally when no value is set, but Play uses the raw nullable
			// value, so TutorialToPlay must be set before Play.
			get { return _mTutorialToPlay ?? Tutorials.Ally; }
			set { _mTutorialToPlay = value; }
		}
		
		public event TutorialAnimationHandler AnimationStarted;
		public event TutorialAnimationHandler AnimationEnded;

		private void Awake()
		{
			mAnimator = GetComponent<Animator>();
			mAnimator.enabled = false;
			mIsPlaying = false;
		}

		public void Play()
		{
			if (!mIsPlaying)
			{
				// This flag is never cleared, not even by Stop, so each instance plays at most
				// once.
				mIsPlaying = true;

				SetAllRenderersVisibility(false);

				mAnimator.enabled = true;
				mAnimator.Play(_mTutorialToPlay.Value.ToString());

				if (AnimationStarted != null)
					AnimationStarted(this);

				NextFrameScheduler.Schedule(() => SetAllRenderersVisibility(true));
			}
		}

		private void SetAllRenderersVisibility(bool isVisible)
		{
			foreach (var renderer in GetComponentsInChildren<Renderer>())
			{
				renderer.enabled = isVisible;
			}
		}

		public void Stop()
		{
			if (mIsPlaying)
				mAnimator.enabled = false;
		}

		public void OnAnimationEnd()
		{
			if (AnimationEnded != null)
				AnimationEnded(this);
		}
	}
}
