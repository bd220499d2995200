/*
 * A coroutine started on each enable waits GUI_SHINE_DIAMOND_INTERVAL seconds, plays the Shinning
 * animation on the attached animator, and repeats, with no random offset.
 */
using System.Collections;
using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
	/// <summary>
	/// A diamond that shines every few seconds.
	/// </summary>
	[DisallowMultipleComponent]
	[RequireComponent(typeof(tk2dSpriteAnimator))]
	public class ShinningDiamond : MonoBehaviour
	{
		private tk2dSpriteAnimator mAnimator;

		private void Awake()
		{
			mAnimator = GetComponent<tk2dSpriteAnimator>();
		}

		private void OnEnable()
		{
			// Deactivating the object stops this coroutine, so reactivating it starts the wait
			// again from zero.
			StartCoroutine(Shine());
		}

		private IEnumerator Shine()
		{
			while (true)
			{
				yield return new WaitForSeconds(GameConstants.GUI_SHINE_DIAMOND_INTERVAL);
				mAnimator.Play(GuiDiamondAnimations.Shinning.ToString());
			}
		}
	}
}
