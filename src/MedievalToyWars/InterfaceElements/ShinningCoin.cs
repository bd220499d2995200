using System.Collections;
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
	/// <summary>
	/// The coin of a chapter, shining every few seconds; coins side by side shine at different
	/// moments.
	/// </summary>
	[DisallowMultipleComponent]
	[RequireComponent(typeof(tk2dSpriteAnimator))]
	public class ShinningCoin : MonoBehaviour
	{
		private tk2dSpriteAnimator mAnimator;
		private ChapterIdentification mChapterId;

		/// <summary>
		/// The chapter whose shine the coin plays.
		/// </summary>
		public ChapterIdentification ChapterId
		{
			set { mChapterId = value; }
		}

		private void Awake()
		{
			mAnimator = GetComponent<tk2dSpriteAnimator>();
		}

		private void OnEnable()
		{
			StartCoroutine(Shine());
		}

		private IEnumerator Shine()
		{
			while (true)
			{
				yield return new WaitForSeconds(GameConstants.GUI_SHINE_STAR_INTERVAL +
				                                Random.Range(GameConstants.SHINE_TIME_OFFSET_MINIMUM, GameConstants.SHINE_TIME_OFFSET_MAXIMUM));
				if (mChapterId != null)
				{
					mAnimator.Play(ChapterDataRetriever.GetCoinShinningAnimationName(mChapterId));
				}
			}
		}
	}
}
