using System;
using peldador.Utils;
using UnityEngine;

namespace peldador.tk2d.Animations
{
	/// <summary>
	/// Changes the colour of text meshes (Color values).
	/// </summary>
	public class Tk2dTextColorAnimation : AbstractCodeAnimation
	{
		public Tk2dTextColorAnimation(float[] times, ValueType[] colors, object initialColor, bool loop = false)
			: base(times, colors, initialColor, loop)
		{
		}

		protected internal override void Apply(object target, ValueType value)
		{
			((tk2dTextMesh)target).color = (Color)value;
		}
	}
}
