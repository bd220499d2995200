/*
 * Fades a tutorial hand sprite in, out or through a show and hide cycle, with one code-driven
 * alpha animation at a time. It raises OnHandAnimationEnded when that animation reports its end.
 * Each setter records which animation is running and stops the previous one through
 * CodeAnimationManager. It then builds the new one and activates it on the sprite. Recover puts
 * the sprite back to opaque white.
 */
using System;
using UnityEngine;
using peldador.Utils;
using peldador.tk2d.Animations;

namespace peldador.MedievalToyWars.InterfaceElements
{
	[DisallowMultipleComponent]
	[RequireComponent(typeof(tk2dBaseSprite))]
	public class TutorialHand : MonoBehaviour
	{
		#region Fields and Properties
		
		public delegate void TutorialHandHandler(TutorialHand tutorialHand);

		public event TutorialHandHandler OnHandAnimationEnded;
		
		/// <summary>
		/// The tutorial hand sprite 
		/// </summary>
		private tk2dBaseSprite mHandSprite;

		/// <summary>
		/// The alpha animation.
		/// </summary>
		private Tk2dSpriteAlphaAnimation mAlphaAnimation;
		
		/// <summary>
		/// Set before each animation starts, so OnHandAnimationEnded listeners can read which
		/// animation finished through CurrentHandAnimation.
		/// </summary>
		private TutorialHandAnimation _mTutorialHandAnimation;

		public TutorialHandAnimation CurrentHandAnimation
		{
			get { return _mTutorialHandAnimation; }
		}

		#endregion
		#region Methods

		#region Mono-Behaviour

		protected virtual void Awake()
		{
			mHandSprite = GetComponent<tk2dBaseSprite>();
		}
		
		protected virtual void OnDestroy()
		{
			// Takes the running animation out of the manager so it no longer drives this sprite
			// after destruction.
			StopAllAnimations();
		}

		#endregion

		#region Animations
		
		private void OnAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
		{
			if (OnHandAnimationEnded != null)
			{
				OnHandAnimationEnded(this);
			}
		}
		
		/// <summary>
		/// Stops all animations
		/// </summary>
		protected void StopAllAnimations()
		{
			if (mAlphaAnimation != null)
			{
				CodeAnimationManager.Instance.StopAndRemoveAnimation(mAlphaAnimation);
			}
		}

		public void SetFadingInAnimation(float time)
		{
			_mTutorialHandAnimation = TutorialHandAnimation.FadingIn;	
			// Stopping first leaves only one alpha animation acting on the sprite.
			StopAllAnimations();
			mAlphaAnimation = new Tk2dSpriteAlphaAnimation(new [] { time }, new ValueType[] { 1f }, 0f);
			mAlphaAnimation.AnimationEnded += OnAnimationEnded;
			CodeAnimationManager.Instance.ActivateAnimation(mAlphaAnimation, mHandSprite);
		}
		
		public void SetFadingOutAnimation(float time = GameConstants.TUTORIAL_HAND_FADE_OUT_TIME)
		{
			_mTutorialHandAnimation = TutorialHandAnimation.FadingOut;	
			StopAllAnimations();
			mAlphaAnimation = new Tk2dSpriteAlphaAnimation(new [] { time }, new ValueType[] { 0f }, 1f);
			mAlphaAnimation.AnimationEnded += OnAnimationEnded;
			CodeAnimationManager.Instance.ActivateAnimation(mAlphaAnimation, mHandSprite);
		}
		
		public void SetIndicatingAnimation(float stayedTime = GameConstants.TUTORIAL_HAND_STAYED_ALPHA_TIME, float transitionTime = GameConstants.TUTORIAL_HAND_TRANSITION_ALPHA_TIME)
		{
			_mTutorialHandAnimation = TutorialHandAnimation.Indicating;
			StopAllAnimations();
			// Key times add up cumulatively. With stayedTime 1 and transitionTime 0.5 they are 1,
			// 1.5, 2.5 and 3, paired with values 0, 1, 1 and 0.
			mAlphaAnimation = new Tk2dSpriteAlphaAnimation(
				new [] { stayedTime, stayedTime + transitionTime, (stayedTime * 2f) + transitionTime, (stayedTime * 2f) + (transitionTime * 2f) }, 
				new ValueType[] { 0f, 1f, 1f, 0f }, 0f, true);
			mAlphaAnimation.AnimationEnded += OnAnimationEnded;
			CodeAnimationManager.Instance.ActivateAnimation(mAlphaAnimation, mHandSprite);
		}
		
		public void Recover()
		{
			// Color.white has alpha 1, so this undoes any fade left on the sprite.
			mHandSprite.color = Color.white;
		}
		
		#endregion
		#endregion
	}
}
