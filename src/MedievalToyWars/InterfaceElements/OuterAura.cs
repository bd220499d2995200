/*
 * Show starts two things at once. It sets the flag that makes Update turn the glow every frame. It
 * also hands CodeAnimationManager a scale animation from the enlarged scale down to the scale
 * taken in Awake.
 */
using System;
using peldador.Utils;
using peldador.Utils.Animations;
using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
	/// <summary>
	/// Glow behind a reward: when shown it grows past its size and settles, then keeps turning.
	/// </summary>
	[DisallowMultipleComponent]
	public class OuterAura : MonoBehaviour
	{
		private Vector3 mScale;
		private bool mIsShown;

		private void Awake()
		{
			// Taken once, before any animation, so every Show settles back to the object's own
			// scale.
			mScale = transform.localScale;
		}

		private void Update()
		{
			if (mIsShown)
			{
				// Scaled by frame time, so the turn rate stays per second at any frame rate.
				transform.Rotate(new Vector3(0, 0, GameConstants.OUTER_AURA_ROTATION_PER_SECOND * Time.deltaTime));
			}
		}

		public void Show()
		{
			mIsShown = true;
			var scaleAnimation = new GameobjectAbsoluteScaleAnimation(GameConstants.OUTER_AURA_SCALE_ANIMATION_TIMES,
			                                                          new ValueType[] { mScale * GameConstants.OUTER_AURA_MAXIMUM_SCALE_MULTIPLIER, mScale },
			                                                          Vector3.zero);
			CodeAnimationManager.Instance.ActivateAnimation(scaleAnimation, gameObject);
		}
	}
}
