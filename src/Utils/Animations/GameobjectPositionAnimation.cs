using System;
using UnityEngine;

namespace peldador.Utils.Animations
{
	/// <summary>
	/// Moves game objects in world space (Vector3 values).
	/// </summary>
	public class GameobjectPositionAnimation : AbstractCodeAnimation
	{
		public GameobjectPositionAnimation(float[] times, ValueType[] positions, object initialPosition, bool loop = false)
			: base(times, positions, initialPosition, loop)
		{
		}

		protected internal override void Apply(object target, ValueType value)
		{
			((GameObject)target).transform.position = (Vector3)value;
		}
	}
}
