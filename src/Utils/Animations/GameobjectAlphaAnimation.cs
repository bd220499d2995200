using System;
using UnityEngine;

namespace peldador.Utils.Animations
{
	/// <summary>
	/// Fades the material colour of game objects' renderers (float alpha values).
	/// </summary>
	public class GameobjectAlphaAnimation : AbstractCodeAnimation
	{
		public GameobjectAlphaAnimation(float[] times, ValueType[] alphas, float initialAlpha, bool loop = false)
			: base(times, alphas, initialAlpha, loop)
		{
		}

		protected internal override void Apply(object target, ValueType value)
		{
			Material material = ((GameObject)target).renderer.material;
			Color color = material.color;
			material.color = new Color(color.r, color.g, color.b, (float)value);
		}
	}
}
