using UnityEngine;

namespace peldador.Utils
{
	public static class CameraExtensions
	{
		/// <summary>
		/// World width and height that an orthographic camera shows.
		/// </summary>
		public static Vector2 GetOrtographicDrawingSize(this Camera camera)
		{
			return new Vector2(camera.orthographicSize * 2F * camera.aspect, camera.orthographicSize * 2F);
		}
	}
}
