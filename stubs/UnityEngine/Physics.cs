// Stand-in for the Unity engine's physics, plain: rigidbodies move under gravity and their forces
// each frame; box and sphere colliders are world-space bounds; two bounds that begin to overlap, one
// with a rigidbody, send OnCollisionEnter with one contact point; OverlapSphere tests bounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public enum CollisionDetectionMode
	{
		Discrete,
		Continuous,
		ContinuousDynamic
	}

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32
	}

	public partial class Rigidbody : Component
	{
		public float mass = 1f;
		public bool isKinematic;
		public float drag;
		public CollisionDetectionMode collisionDetectionMode;
		public RigidbodyConstraints constraints;
		public Vector3 velocity;
		public Vector3 angularVelocity;

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force:
					velocity += force * (Time.deltaTime / mass);
					break;
				case ForceMode.Acceleration:
					velocity += force * Time.deltaTime;
					break;
				case ForceMode.Impulse:
					velocity += force / mass;
					break;
				default:
					velocity += force;
					break;
			}
		}

		public void AddTorque(Vector3 torque)
		{
			angularVelocity += torque * (Time.deltaTime / mass);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 offset = transform.position - explosionPosition;
			float distance = offset.magnitude;
			if (explosionRadius > 0f && distance > explosionRadius)
				return;
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			Vector3 direction = (offset.normalized + Vector3.up * upwardsModifier).normalized;
			AddForce(direction * (explosionForce * falloff), mode);
		}

		internal void Step(float dt)
		{
			if (isKinematic)
				return;
			velocity += Physics.gravity * dt;
			if (drag > 0f)
				velocity = velocity * Mathf.Clamp01(1f - drag * dt);
			Vector3 v = velocity;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0)
				v.z = 0f;
			transform.position += v * dt;
			if (angularVelocity != Vector3.zero)
				transform.rotation = transform.rotation * Quaternion.Euler(0f, 0f, angularVelocity.z * dt * Mathf.Rad2Deg);
		}
	}

	public partial class Collider : Component
	{
		public bool enabled = true;

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 worldSize = new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z));
				return new Bounds(transform.TransformPoint(center), worldSize);
			}
		}
	}

	public partial class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
				return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
	}

	public partial class Collision
	{
		public ContactPoint[] contacts { get; internal set; }
		public Collider collider { get; internal set; }

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}

		public Transform transform
		{
			get { return collider.transform; }
		}

		public Rigidbody rigidbody
		{
			get { return collider.attachedRigidbody; }
		}
	}

	public static partial class Physics
	{
		static readonly HashSet<KeyValuePair<Collider, Collider>> s_Touching = new HashSet<KeyValuePair<Collider, Collider>>();

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		internal static void Reset()
		{
			s_Touching.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
		}

		static Collider[] LiveColliders()
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return LiveColliders().Where(c => (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}

		internal static void Step(float dt)
		{
			if (dt <= 0f)
				return;
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
				body.Step(dt);
			Collider[] colliders = LiveColliders();
			var touching = new HashSet<KeyValuePair<Collider, Collider>>();
			var began = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb || !a.bounds.Intersects(b.bounds))
						continue;
					var pair = new KeyValuePair<Collider, Collider>(a, b);
					touching.Add(pair);
					if (!s_Touching.Contains(pair))
						began.Add(pair);
				}
			s_Touching.Clear();
			s_Touching.UnionWith(touching);
			foreach (var pair in began)
			{
				if (pair.Key == null || pair.Value == null)
					continue;
				Vector3 point = pair.Key.bounds.ClosestPoint(pair.Value.bounds.center);
				Send(pair.Key, pair.Value, point);
				if (pair.Key != null && pair.Value != null)
					Send(pair.Value, pair.Key, point);
			}
		}

		static void Send(Collider self, Collider other, Vector3 point)
		{
			var collision = new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } };
			Rigidbody mine = self.attachedRigidbody;
			GameObject target = mine != null ? mine.gameObject : self.gameObject;
			foreach (Component c in target.GetComponents<MonoBehaviour>())
				if (!c.m_Destroyed)
					EngineHost.Invoke(c, "OnCollisionEnter", collision);
		}
	}
}
