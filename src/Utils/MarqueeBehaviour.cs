using System;
using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Rolls a number shown in a text from one value to another over a time, e.g. a counter going
	/// from 10 to 35 in 0.2 s.
	/// </summary>
	public class MarqueeBehaviour : MonoBehaviour
	{
		private ITextContainer mTargetTextMesh;
		private bool mRoundToInt;
		private string mCustomFormat;
		private string mAdditionalData;

		private bool mIsRunning;
		private float mFrom;
		private float mTo;
		private float mTime;
		private float mElapsedTime;
		private float mCurrentValue;

		public event Action<MarqueeBehaviour> OnEnded;

		public bool RoundToInt
		{
			set { mRoundToInt = value; }
		}

		public ITextContainer TargetTextMesh
		{
			set { mTargetTextMesh = value; }
		}

		/// <summary>
		/// {0} is the value and {1} the additional data, e.g. "{0}/{1}" shows "12/50".
		/// </summary>
		public string CustomFormat
		{
			set { mCustomFormat = value; }
		}

		public string AdditionalData
		{
			set { mAdditionalData = value; }
		}

		public bool IsRunning
		{
			get { return mIsRunning; }
		}

		public float CurrentValue
		{
			get { return mCurrentValue; }
		}

		public void StartRunning(float from, float to, float time)
		{
			mFrom = from;
			mTo = to;
			mTime = time;
			mElapsedTime = 0;
			mIsRunning = true;
			SetCurrentValue(from);
		}

		/// <summary>
		/// Rolls on from the value shown to the new goal, over the time given at the start.
		/// </summary>
		public void SetNewGoal(float goal)
		{
			StartRunning(mCurrentValue, goal, mTime);
		}

		/// <summary>
		/// Stops where it is, without raising OnEnded.
		/// </summary>
		public void StopRunning()
		{
			mIsRunning = false;
		}

		private void Update()
		{
			if (!mIsRunning)
			{
				return;
			}

			mElapsedTime += Time.deltaTime;
			if (mElapsedTime >= mTime)
			{
				mIsRunning = false;
				SetCurrentValue(mTo);

				if (OnEnded != null)
				{
					OnEnded(this);
				}
			}
			else
			{
				SetCurrentValue(Mathf.Lerp(mFrom, mTo, mElapsedTime / mTime));
			}
		}

		private void SetCurrentValue(float value)
		{
			mCurrentValue = value;

			string shownValue = mRoundToInt ? Mathf.RoundToInt(value).ToString() : value.ToString();
			if (mCustomFormat != null)
			{
				shownValue = string.Format(mCustomFormat, shownValue, mAdditionalData);
			}

			mTargetTextMesh.Text = shownValue;
		}
	}
}
