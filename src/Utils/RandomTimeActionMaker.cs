using System;
using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Does an action at random moments, so that elements of the same kind (idle animations, for
	/// example) do not all move together: first within _firstMaximumDelay seconds, then again after
	/// each wait drawn between _minimumInterval and _maximumInterval. Time is game time, so the
	/// waits stop while the game is frozen.
	/// </summary>
	[DisallowMultipleComponent]
	public class RandomTimeActionMaker : MonoBehaviour
	{
		[SerializeField]
		private float _firstMaximumDelay = 1f;

		[SerializeField]
		private float _minimumInterval = 8f;

		[SerializeField]
		private float _maximumInterval = 20f;

		private Action mDoActionDelegate;

		private float mRemainingTime;

		public Action DoActionDelegate
		{
			set { mDoActionDelegate = value; }
		}

		private void Awake()
		{
			mRemainingTime = UnityEngine.Random.Range(0f, _firstMaximumDelay);
		}

		private void Update()
		{
			mRemainingTime -= Time.deltaTime;

			if (mRemainingTime <= 0f)
			{
				mRemainingTime = UnityEngine.Random.Range(_minimumInterval, _maximumInterval);

				if (mDoActionDelegate != null)
				{
					mDoActionDelegate();
				}
			}
		}
	}
}
