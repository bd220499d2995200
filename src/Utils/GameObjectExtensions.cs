using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Measures and finds things about game objects.
	/// </summary>
	public static class GameObjectExtensions
	{
		/// <summary>
		/// World size of what the object draws: the box around the renderers of the object and its
		/// children.
		/// </summary>
		/// <param name="first">Measures only the first renderer found (the object's own first).</param>
		/// <param name="ignoreYScale">Takes the height without the object's world y scale.</param>
		public static Vector3 GetSize(this GameObject gameObject, bool first = false, bool ignoreYScale = false)
		{
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			Vector3 min = Vector3.zero, max = Vector3.zero;
			for (int i = 0; i < renderers.Length && (i == 0 || !first); i++)
			{
				Bounds bounds = renderers[i].bounds;
				min = i == 0 ? bounds.min : new Vector3(Mathf.Min(min.x, bounds.min.x), Mathf.Min(min.y, bounds.min.y), Mathf.Min(min.z, bounds.min.z));
				max = i == 0 ? bounds.max : new Vector3(Mathf.Max(max.x, bounds.max.x), Mathf.Max(max.y, bounds.max.y), Mathf.Max(max.z, bounds.max.z));
			}
			Vector3 size = max - min;
			if (ignoreYScale)
			{
				size.y /= gameObject.transform.lossyScale.y;
			}
			return size;
		}

		/// <summary>
		/// The camera that renders the object: the nearest camera on the object or its parents, else
		/// the main camera.
		/// </summary>
		/// <param name="includeInactive">Also takes a disabled camera.</param>
		public static Camera GetParentCamera(this GameObject gameObject, bool includeInactive = false)
		{
			for (Transform current = gameObject.transform; current != null; current = current.parent)
			{
				Camera camera = current.GetComponent<Camera>();
				if (camera != null && (includeInactive || camera.enabled))
				{
					return camera;
				}
			}
			return Camera.main;
		}

		/// <summary>
		/// Shows or hides every renderer of the object and its children, leaving it active.
		/// </summary>
		public static void SetVisibility(this GameObject gameObject, bool isVisible)
		{
			foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>(true))
			{
				renderer.enabled = isVisible;
			}
		}
	}
}
