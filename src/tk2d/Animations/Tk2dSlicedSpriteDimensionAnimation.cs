/*
 * Animates a sliced sprite's dimensions: the base gets key times and boxed Vector2 values, and
 * Apply writes one to the sprite.
 */
using System;
using peldador.Utils;
using UnityEngine;

namespace peldador.tk2d.Animations
{
	/// <summary>
	/// Resizes sliced sprites (Vector2 dimensions, in pixels).
	/// </summary>
	public class Tk2dSlicedSpriteDimensionAnimation : AbstractCodeAnimation
	{
		public Tk2dSlicedSpriteDimensionAnimation(float[] times, ValueType[] dimensions, Vector2 initialDimensions, bool loop = false)
			: base(times, dimensions, initialDimensions, loop)
		{
		}

		/// <summary>
		/// Unboxing needs an exact boxed Vector2, else InvalidCastException.
		/// </summary>
		protected internal override void Apply(object target, ValueType value)
		{
			((tk2dSlicedSprite)target).dimensions = (Vector2)value;
		}
	}
}
