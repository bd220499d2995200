// Stand-in for the Unity engine's rendering side: cameras do orthographic projection maths only;
// renderers, materials, textures, particles, text meshes and animators keep the values set on them
// and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float depth;

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		/// <summary>The enabled camera tagged MainCamera, else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (!c.enabled)
						continue;
					if (c.tag == "MainCamera")
						return c;
					if (first == null)
						first = c;
				}
				return first;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfHeight = orthographicSize;
			float halfWidth = halfHeight * aspect;
			Vector3 local = new Vector3(
				(position.x / Screen.width * 2f - 1f) * halfWidth,
				(position.y / Screen.height * 2f - 1f) * halfHeight,
				position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = orthographicSize;
			float halfWidth = halfHeight * aspect;
			return new Vector3(
				(local.x / halfWidth + 1f) * 0.5f * Screen.width,
				(local.y / halfHeight + 1f) * 0.5f * Screen.height,
				local.z);
		}

		/// <summary>The world-space rectangle the camera sees, as bounds.</summary>
		internal Bounds ViewBounds
		{
			get
			{
				Vector3 size = new Vector3(orthographicSize * aspect * 2f, orthographicSize * 2f, float.MaxValue / 4f);
				return new Bounds(transform.position, size);
			}
		}
	}

	public partial class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material()
		{
		}

		public Material(Material source)
		{
			color = source.color;
			mainTexture = source.mainTexture;
			name = source.name;
		}
	}

	public partial class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public partial class Texture2D : Texture
	{
		public Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public partial class Renderer : Component
	{
		public bool enabled = true;
		public Material material;

		/// <summary>World bounds: the object's position with its scale as size.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, transform.lossyScale); }
		}

		/// <summary>Inside the main camera's view.</summary>
		public bool isVisible
		{
			get
			{
				Camera main = Camera.main;
				return enabled && gameObject.activeInHierarchy && main != null && main.ViewBounds.Intersects(bounds);
			}
		}
	}

	public partial class MeshRenderer : Renderer
	{
	}

	public partial class TrailRenderer : Renderer
	{
		public float time;
	}

	public partial class LineRenderer : Renderer
	{
		public readonly List<Vector3> Positions = new List<Vector3>();
		public float StartWidth;
		public float EndWidth;
		public Color StartColor = Color.white;
		public Color EndColor = Color.white;

		public void SetVertexCount(int count)
		{
			while (Positions.Count < count)
				Positions.Add(Vector3.zero);
			if (Positions.Count > count)
				Positions.RemoveRange(count, Positions.Count - count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			Positions[index] = position;
		}

		public void SetWidth(float start, float end)
		{
			StartWidth = start;
			EndWidth = end;
		}

		public void SetColors(Color start, Color end)
		{
			StartColor = start;
			EndColor = end;
		}
	}

	public partial class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void Clear()
		{
		}
	}

	public partial class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	public partial class Animator : Behaviour
	{
		public float speed = 1f;

		/// <summary>Not Unity API: the state last asked for.</summary>
		public string CurrentState { get; private set; }

		public void Play(string stateName)
		{
			CurrentState = stateName;
		}

		public void Play(string stateName, int layer)
		{
			CurrentState = stateName;
		}
	}

	public static partial class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}
	}
}
