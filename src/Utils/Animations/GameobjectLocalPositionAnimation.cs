/*
 * Drives each target's localPosition with the Vector3 value, but only on the axes set in the
 * flags. The other axes keep their current value, so something else may move them.
 */
using System;
using UnityEngine;

namespace peldador.Utils.Animations
{
	/// <summary>
	/// Moves game objects in their parent's space (Vector3 values), on the given axes only.
	/// </summary>
	public class GameobjectLocalPositionAnimation : AbstractCodeAnimation
	{
		private readonly Coordinate3D mAxes;

		public GameobjectLocalPositionAnimation(float[] times, ValueType[] positions, object initialPosition, bool loop, Coordinate3D axes = Coordinate3D.X | Coordinate3D.Y | Coordinate3D.Z)
			: base(times, positions, initialPosition, loop)
		{
			mAxes = axes;
		}

		protected internal override void Apply(object target, ValueType value)
		{
			Transform transform = ((GameObject)target).transform;
			Vector3 position = (Vector3)value;
			Vector3 localPosition = transform.localPosition;
			// With axes X | Z and value (1, 2, 3), an object at (5, 6, 7) ends at (1, 6, 3).
			transform.localPosition = new Vector3((mAxes & Coordinate3D.X) != 0 ? position.x : localPosition.x,
			                                      (mAxes & Coordinate3D.Y) != 0 ? position.y : localPosition.y,
			                                      (mAxes & Coordinate3D.Z) != 0 ? position.z : localPosition.z);
		}
	}
}
