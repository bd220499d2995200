/*
 * Tints a sprite: the base gets key times and boxed Color values, and Apply sets one as the
 * sprite's whole colour, alpha included.
 */
using System;
using peldador.Utils;
using UnityEngine;

namespace peldador.tk2d.Animations
{
	/// <summary>
	/// Changes the colour of sprites (Color values).
	/// </summary>
	public class Tk2dSpriteColorAnimation : AbstractCodeAnimation
	{
		public Tk2dSpriteColorAnimation(float[] times, ValueType[] colors, object initialColor, bool loop = false)
			: base(times, colors, initialColor, loop)
		{
		}

		protected internal override void Apply(object target, ValueType value)
		{
			((tk2dBaseSprite)target).color = (Color)value;
		}
	}
}
