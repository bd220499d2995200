/*
 * Video reward offer with a countdown bar. Awake wires the watch button and builds an animation
 * that shrinks the timer spacer's width from full to zero. A shorter duration is used once save
 * data shows the reward was seen before. The countdown starts when the entry effect finishes and
 * marks the reward as seen. If it ends before the watch button is pressed, the offer is cancelled.
 */
using System;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.tk2d;
using peldador.tk2d.Animations;
using peldador.Utils;
using peldador.Utils.Animations;
using UnityEngine;
using peldador.NewToyWars.Attributes;

namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections]
    public class VideoRewardView : BaseVideoOfferView
	{
		[SerializeField]
		private tk2dTextMesh _diamondQuantityText = null;
		
		[SerializeField]
		private tk2dSlicedSprite _timerSpacer = null;

		[SerializeField]
		private GameObject _watchVideoButton = null;
		/// <summary>
		/// Set when watch is pressed, so the countdown ending no longer cancels.
		/// </summary>
		private bool mWatchedVideo;

		float mSpacerXFullValue;
		Tk2dSlicedSpriteDimensionAnimation mSpacerAnimation;

		public VideoRewardView()
		{

		}

		private void Awake()
		{
			RegisterButtonAction(_watchVideoButton.name,delegate {},delegate {
				
				mWatchedVideo = true;
				WatchVideo();
				
			});
		
            mWatchedVideo = false;
            mSpacerXFullValue = _timerSpacer.dimensions.x;

		    // The first-time duration applies until the save flag below has been set.
		    float runTime = GameConstants.VIDEO_REWARD_OFFERING_TIME_FIRST_TIME;
            if (SaveManagerAdditions.AlreadySawVideoReward())
            {
                runTime = GameConstants.VIDEO_REWARD_OFFERING_TIME;
            }
            
			// The height is kept; only the width runs from its full value to 0 over runTime.
			mSpacerAnimation = new Tk2dSlicedSpriteDimensionAnimation(new float[] { runTime}, new System.ValueType[] { new Vector2(0,_timerSpacer.dimensions.y)}, new Vector2(mSpacerXFullValue,_timerSpacer.dimensions.y),false);
			mSpacerAnimation.AnimationEnded += SpacerAnimationEnded;
		}

		public override void OnStart()
		{
		
		}

		public override void OnLayerEffectFinished(bool removing)
		{
			if (!removing)
			{
				// Runs only after the entry effect, so the countdown does not start while the
				// layer is still appearing.
				CodeAnimationManager.Instance.ActivateAnimation(mSpacerAnimation,new object[] {_timerSpacer},false);

			    // Set when the countdown starts, so later offers use VIDEO_REWARD_OFFERING_TIME.
			    SaveManagerAdditions.SetAlreadySawVideoReward(true);
			}
		}

		private void SpacerAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
		{
			if (!mWatchedVideo)
			{
				Cancel();
			}
		}
		protected override void SetDiamondRewardQuantity(int quantity)
		{
			_diamondQuantityText.text = quantity.ToString();
		}

		private void OnDestroy()
		{
			// Removes the countdown from the animation manager whenever the view is destroyed,
			// finished or not.
			CodeAnimationManager.Instance.StopAndRemoveAnimation(mSpacerAnimation);
		}
	}
}
