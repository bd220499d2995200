using System;
using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// An animation run by code: keyframe values at times counted from its start, reached from the
	/// initial value by linear steps and applied to its targets while CodeAnimationManager runs it.
	/// </summary>
	public abstract class AbstractCodeAnimation
	{
		/// <summary>
		/// Carries the animation that ended.
		/// </summary>
		public class AnimationEndedEventArgs : EventArgs
		{
			public AnimationEndedEventArgs(AbstractCodeAnimation animation)
			{
				Animation = animation;
			}

			public AbstractCodeAnimation Animation { get; private set; }
		}

		/// <summary>
		/// Raised when a non-looping animation reaches its last keyframe.
		/// </summary>
		public event EventHandler<AnimationEndedEventArgs> AnimationEnded;

		private readonly float[] mTimes;
		private readonly ValueType[] mValues;
		private readonly ValueType mInitialValue;
		private readonly bool mLoop;

		/// <param name="times">Ascending keyframe times in seconds from the start.</param>
		/// <param name="values">One value per time.</param>
		/// <param name="initialValue">The value at time 0: a value, or an array whose first value is used.</param>
		/// <param name="loop">Starts again from the initial value after the last keyframe, never ending.</param>
		protected AbstractCodeAnimation(float[] times, ValueType[] values, object initialValue, bool loop)
		{
			mTimes = times;
			mValues = values;
			ValueType[] initialValues = initialValue as ValueType[];
			mInitialValue = initialValues != null ? initialValues[0] : (ValueType)initialValue;
			mLoop = loop;
		}

		internal bool Loop
		{
			get { return mLoop; }
		}

		internal float Duration
		{
			get { return mTimes[mTimes.Length - 1]; }
		}

		internal ValueType InitialValue
		{
			get { return mInitialValue; }
		}

		/// <summary>
		/// The value at the given time: between two keyframes it goes linearly from one to the other;
		/// past the last one it stays there.
		/// </summary>
		internal ValueType GetValueAt(float time)
		{
			ValueType previousValue = mInitialValue;
			float previousTime = 0F;
			for (int i = 0; i < mTimes.Length; i++)
			{
				if (time < mTimes[i])
				{
					float span = mTimes[i] - previousTime;
					return Interpolate(previousValue, mValues[i], span > 0F ? (time - previousTime) / span : 1F);
				}
				previousValue = mValues[i];
				previousTime = mTimes[i];
			}
			return previousValue;
		}

		private static ValueType Interpolate(ValueType from, ValueType to, float t)
		{
			if (from is float)
			{
				return Mathf.Lerp((float)from, (float)to, t);
			}
			if (from is Vector2)
			{
				return (Vector2)Vector3.Lerp((Vector2)from, (Vector2)to, t);
			}
			if (from is Color)
			{
				return Color.Lerp((Color)from, (Color)to, t);
			}
			return Vector3.Lerp((Vector3)from, (Vector3)to, t);
		}

		/// <summary>
		/// Called for each target when the animation is activated, before the initial value is applied.
		/// </summary>
		protected internal virtual void Prepare(object target)
		{
		}

		/// <summary>
		/// Sets the value on one target.
		/// </summary>
		protected internal abstract void Apply(object target, ValueType value);

		internal void RaiseAnimationEnded()
		{
			if (AnimationEnded != null)
			{
				AnimationEnded(this, new AnimationEndedEventArgs(this));
			}
		}
	}
}
