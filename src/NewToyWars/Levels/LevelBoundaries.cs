using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Levels
{
	/// <summary>
	/// Closes the sides and the floor of the level with colliders just outside the camera's view, so
	/// a shot that hits nothing explodes once it leaves the view and a falling character hits the
	/// floor. The top stays open, as a shot may rise above the view and come back.
	/// </summary>
	[DisallowMultipleComponent]
	public class LevelBoundaries : MonoBehaviour
	{
		/// <summary>
		/// Deep enough to meet every z at which the level's elements move.
		/// </summary>
		private const float BOUNDARY_DEPTH = 1000f;

		private void Start()
		{
			Camera levelCamera = gameObject.GetParentCamera();
			Vector2 viewSize = levelCamera.GetOrtographicDrawingSize();
			Vector3 viewCenter = levelCamera.transform.position;

			// Each box is as large as the view and sits beside it, its inner face on the view's edge;
			// the side boxes are three views tall and the floor three views wide, to close the corners.
			CreateBoundary("LeftBoundary", new Vector3(viewCenter.x - viewSize.x, viewCenter.y, viewCenter.z), new Vector3(viewSize.x, viewSize.y * 3f, BOUNDARY_DEPTH));
			CreateBoundary("RightBoundary", new Vector3(viewCenter.x + viewSize.x, viewCenter.y, viewCenter.z), new Vector3(viewSize.x, viewSize.y * 3f, BOUNDARY_DEPTH));
			CreateBoundary("BottomBoundary", new Vector3(viewCenter.x, viewCenter.y - viewSize.y, viewCenter.z), new Vector3(viewSize.x * 3f, viewSize.y, BOUNDARY_DEPTH));
		}

		private void CreateBoundary(string boundaryName, Vector3 position, Vector3 size)
		{
			GameObject boundary = new GameObject(boundaryName);
			boundary.transform.parent = transform;
			boundary.transform.position = position;
			boundary.AddComponent<BoxCollider>().size = size;
		}
	}
}
