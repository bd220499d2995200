/*
 * Scales a sprite: the base gets key times and boxed Vector3 values, and Apply sets one as the
 * sprite's scale.
 */
using System;
using peldador.Utils;
using UnityEngine;

namespace peldador.tk2d.Animations
{
	/// <summary>
	/// Changes the scale of sprites (Vector3 values).
	/// </summary>
	public class Tk2dSpriteScaleAnimation : AbstractCodeAnimation
	{
		public Tk2dSpriteScaleAnimation(float[] times, ValueType[] scales, Vector3 initialScale, bool loop = false)
			: base(times, scales, initialScale, loop)
		{
		}

		/// <summary>
		/// The value must be a boxed Vector3 to unbox.
		/// </summary>
		protected internal override void Apply(object target, ValueType value)
		{
			((tk2dBaseSprite)target).scale = (Vector3)value;
		}
	}
}
