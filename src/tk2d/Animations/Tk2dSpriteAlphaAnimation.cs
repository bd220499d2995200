/*
 * Fades a sprite: the base gets key times and boxed float alphas, and Apply writes one.
 */
using System;
using peldador.Utils;
using UnityEngine;

namespace peldador.tk2d.Animations
{
	/// <summary>
	/// Fades sprites (float alpha values), keeping their colour.
	/// </summary>
	public class Tk2dSpriteAlphaAnimation : AbstractCodeAnimation
	{
		public Tk2dSpriteAlphaAnimation(float[] times, ValueType[] alphas, float initialAlpha, bool loop = false)
			: base(times, alphas, initialAlpha, loop)
		{
		}

		protected internal override void Apply(object target, ValueType value)
		{
			tk2dBaseSprite sprite = (tk2dBaseSprite)target;
			// Reading the current colour keeps r, g and b; e.g. (1,0,0,1) with 0.5 becomes
			// (1,0,0,0.5).
			Color color = sprite.color;
			sprite.color = new Color(color.r, color.g, color.b, (float)value);
		}
	}
}
