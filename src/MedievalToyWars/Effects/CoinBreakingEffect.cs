/*
 * Chapter-specific coin effect with three chained stages. First the coin moves along a scripted
 * vertical offset curve. Then it plays the chapter's breaking clip with the star-loss sound, and
 * finally it fades the sprite's alpha and hands itself to its destroy method. Play runs every
 * stage, while PlayFadeout skips the movement; both first pick the clip by chapter id. OnEnable
 * restores full alpha so a reused instance starts opaque.
 */
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.NewToyWars.Destroyer;
using peldador.Utils;
using UnityEngine;
using peldador.tk2d.Animations;
namespace peldador.MedievalToyWars.Effects
{
	[RequireComponent(typeof(tk2dSpriteAnimator))]
	[RequireComponent(typeof(BaseObjectDestroyMethod))]
	[PoolElementDescriptor("Prefabs/Effects/CoinBreaking", 3, null)]
	[DisallowMultipleComponent]
	public class CoinBreakingEffect : MonoBehaviour
	{
		#region Initialization
		private tk2dSpriteAnimator mAnimator;
		private tk2dBaseSprite mSprite;
		private BaseObjectDestroyMethod mObjectDestroyMethod;
		private Tk2dSpriteAlphaAnimation mAlphaAnimation;
		private Utils.Animations.GameobjectPositionIncrementAnimation mPositionIncrementAnimation;
		private tk2dSpriteAnimationClip mClipToPlay;
		
		private void Awake()
		{
			mAnimator = GetComponent<tk2dSpriteAnimator>();
			// Assigned, not added with +=, so it replaces any completion handler already on this
			// animator.
			mAnimator.AnimationCompleted = OnAnimationCompleted;
			mSprite = mAnimator.Sprite;
			
			mObjectDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
			
			mAlphaAnimation = new Tk2dSpriteAlphaAnimation(new[]{GameConstants.COIN_BREAKING_DISAPPEAR_TIME}, new System.ValueType[]{0f}, 1f, false);
			mAlphaAnimation.AnimationEnded += AlphaAnimationEnded;
			
			mPositionIncrementAnimation = new Utils.Animations.GameobjectPositionIncrementAnimation(GameConstants.COIN_BREAKING_Y_DISLOCATION_VALUES.GetTimes(), GameConstants.COIN_BREAKING_Y_DISLOCATION_VALUES.GetValues(), Vector3.zero, false);
			mPositionIncrementAnimation.AnimationEnded += PositionIncrementAnimationEnded;
		}
		
		private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
		{
			// Only the chapter's clip starts the fade; completion of any other clip is ignored.
			if (clip.Equals(mClipToPlay))
			{
				CodeAnimationManager.Instance.ActivateAnimation(mAlphaAnimation, new object[]{mSprite}, false);
			}
		}
		
		private void AlphaAnimationEnded(object sender, Utils.AbstractCodeAnimation.AnimationEndedEventArgs e)
		{
			mObjectDestroyMethod.Destroy();
		}
		
		private void PositionIncrementAnimationEnded(object sender, Utils.AbstractCodeAnimation.AnimationEndedEventArgs e)
		{
			PlayFadeout();
		}
		
		private void OnEnable()
		{
			mSprite.color = new Color(mSprite.color.r, mSprite.color.g, mSprite.color.b, 1);
		}
		
		private void PrepareToPlay(NewToyWars.Levels.Identification.ChapterIdentification chapterIdentification)
		{
			string coinBreakingClipName = ChapterDataRetriever.GetCoinBreakingAnimationName(chapterIdentification);
			mClipToPlay = mAnimator.GetClipByName(coinBreakingClipName);
			
			// Sets the clip's first frame right away, so the coin shows the chapter's sprite
			// before the clip starts.
			tk2dSpriteAnimationFrame frame = mClipToPlay.frames.First();
			mSprite.SetSprite(frame.spriteCollection, frame.spriteId);	
		}
		#endregion
		
		#region Methods
		public void Play(NewToyWars.Levels.Identification.ChapterIdentification chapterIdentification)
		{
			PrepareToPlay(chapterIdentification);
			CodeAnimationManager.Instance.ActivateAnimation(mPositionIncrementAnimation, new object[]{mSprite.gameObject}, false);
		}
		
		public void PlayFadeout(NewToyWars.Levels.Identification.ChapterIdentification chapterIdentification)
		{
			PrepareToPlay(chapterIdentification);
			PlayFadeout();
		}
		
		public void PlayFadeout()
		{
			SoundController.PlayStarLossSound();
			mAnimator.Play(mClipToPlay);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Removes both animations from the shared manager, so it no longer drives this destroyed
		/// object.
		/// </summary>
		private void OnDestroy()
		{
			CodeAnimationManager.Instance.StopAndRemoveAnimation(mAlphaAnimation);
			CodeAnimationManager.Instance.StopAndRemoveAnimation(mPositionIncrementAnimation);
		}
		#endregion
	}
}
