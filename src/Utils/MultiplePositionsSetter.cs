using System;
using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Holds named groups of preset local positions and moves each group's objects to them.
	/// </summary>
	public class MultiplePositionsSetter : MonoBehaviour
	{
		[Serializable]
		private class PositionOfTarget
		{
			public Transform Target = null;
			public Vector3 LocalPosition = Vector3.zero;
		}

		[Serializable]
		private class PositionsGroup
		{
			public string Name = null;
			public PositionOfTarget[] Positions = new PositionOfTarget[0];
		}

		[SerializeField] private PositionsGroup[] _groups = new PositionsGroup[0];

		/// <summary>
		/// A name with no group moves nothing.
		/// </summary>
		public void SetPositionsOfGroup(string groupName)
		{
			foreach (PositionsGroup group in _groups)
			{
				if (group.Name == groupName)
				{
					foreach (PositionOfTarget positionOfTarget in group.Positions)
					{
						positionOfTarget.Target.localPosition = positionOfTarget.LocalPosition;
					}
				}
			}
		}
	}
}
