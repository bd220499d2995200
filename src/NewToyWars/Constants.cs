using UnityEngine;

namespace peldador.NewToyWars
{
	/// <summary>
	/// Values shared by the NewToyWars components. The cube values only draw the editor gizmos of the
	/// movement limits.
	/// </summary>
	public static class Constants
	{
		public const float LINEAR_MOVEMENT_CUBE_Z_POSITION = 0f;
		public static readonly Vector3 LINEAR_MOVEMENT_CUBE_SIZE = new Vector3(0.05f, 0.05f, 0.05f);
	}
}
