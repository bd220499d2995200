using System;
using UnityEngine;

namespace peldador.Utils.Animations
{
	/// <summary>
	/// Scales game objects in world space: the values (Vector3) are the scales they end up with,
	/// whatever their parents' scale.
	/// </summary>
	public class GameobjectAbsoluteScaleAnimation : AbstractCodeAnimation
	{
		public GameobjectAbsoluteScaleAnimation(float[] times, ValueType[] scales, Vector3 initialScale, bool loop = false)
			: base(times, scales, initialScale, loop)
		{
		}

		protected internal override void Apply(object target, ValueType value)
		{
			Transform transform = ((GameObject)target).transform;
			Vector3 scale = (Vector3)value;
			Vector3 parentScale = transform.parent != null ? transform.parent.lossyScale : Vector3.one;
			transform.localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
		}
	}
}
