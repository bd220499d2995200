using System;
using System.Collections.Generic;
using UnityEngine;

namespace peldador.Utils.Animations
{
	/// <summary>
	/// Moves game objects by an offset (Vector3 values) from the world position each had when the
	/// animation was activated.
	/// </summary>
	public class GameobjectPositionIncrementAnimation : AbstractCodeAnimation
	{
		private readonly Dictionary<object, Vector3> mStartPositions = new Dictionary<object, Vector3>();

		public GameobjectPositionIncrementAnimation(float[] times, ValueType[] increments, Vector3 initialIncrement, bool loop = false)
			: base(times, increments, initialIncrement, loop)
		{
		}

		protected internal override void Prepare(object target)
		{
			mStartPositions[target] = ((GameObject)target).transform.position;
		}

		protected internal override void Apply(object target, ValueType value)
		{
			((GameObject)target).transform.position = mStartPositions[target] + (Vector3)value;
		}
	}
}
