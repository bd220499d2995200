using System;
using UnityEngine;

namespace peldador.Utils.Animations
{
	/// <summary>
	/// Scales game objects relative to their parent: the values (Vector3) are local scales.
	/// </summary>
	public class GameobjectRelativeScaleAnimation : AbstractCodeAnimation
	{
		public GameobjectRelativeScaleAnimation(float[] times, ValueType[] scales, object initialScale, bool loop = false)
			: base(times, scales, initialScale, loop)
		{
		}

		protected internal override void Apply(object target, ValueType value)
		{
			((GameObject)target).transform.localScale = (Vector3)value;
		}
	}
}
