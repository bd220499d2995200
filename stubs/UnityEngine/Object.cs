// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, ScriptableObject): plain objects with Unity's lifecycle rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class Object
	{
		internal bool m_Destroyed;
		internal bool m_IsTemplate;
		string m_Name;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return m_Destroyed;
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, null);
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				EngineHost.QueueDestroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
				EngineHost.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static T FindObjectOfType<T>()
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>()
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in EngineHost.LiveObjects)
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
						found.Add(c);
			}
			return found.ToArray();
		}
	}

	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroy;
		Transform m_Transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			m_Transform = (Transform)AddComponentInternal(typeof(Transform), false);
			if (register)
				EngineHost.Register(this);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>
		/// Any tag is accepted here; Unity throws when a tag that is not defined is set.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_IsTemplate || m_Destroyed)
					return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.gameObject.m_ActiveSelf)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			bool isActive = activeInHierarchy;
			if (wasActive != isActive)
				EngineHost.HierarchyActivationChanged(this, isActive);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = AddComponentInternal(type, true);
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { required.m_Type0, required.m_Type1, required.m_Type2 })
					if (t != null && GetComponent(t) == null)
						AddComponent(t);
			if (activeInHierarchy)
				EngineHost.Awaken(c);
			return c;
		}

		internal Component AddComponentInternal(Type type, bool checkRequirements)
		{
			Component c = Component.Create(type, this);
			m_Components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c));
		}

		public T[] GetComponents<T>()
		{
			return m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return m_Transform.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_Transform.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_Transform.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return m_Transform.GetComponentInParent<T>();
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed)
					received |= EngineHost.Invoke(c, methodName, value);
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// Matches the name exactly; Unity also reads a '/' in the name as a path through the
			// hierarchy.
			return EngineHost.LiveObjects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
	}

	public partial class Component : Object
	{
		[ThreadStatic]
		static GameObject s_Constructing;
		GameObject m_GameObject;

		public Component()
		{
			m_GameObject = s_Constructing;
		}

		internal static Component Create(Type type, GameObject owner)
		{
			GameObject previous = s_Constructing;
			s_Constructing = owner;
			try
			{
				return (Component)Activator.CreateInstance(type, true);
			}
			finally
			{
				s_Constructing = previous;
			}
		}

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return m_GameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return m_GameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>(false).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			GameObject go = t.gameObject;
			if (!includeInactive && !go.m_IsTemplate && !go.activeInHierarchy)
				return;
			found.AddRange(go.m_Components.Where(c => !c.m_Destroyed).OfType<T>());
			foreach (Transform child in t.m_Children.ToArray())
				Collect(child, includeInactive, found);
		}

		public T GetComponentInParent<T>()
		{
			// Walks every parent whatever its active state; Unity's default skips components on
			// inactive objects.
			for (Transform t = transform; t != null; t = t.m_Parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public Rigidbody rigidbody
		{
			get { return m_GameObject.rigidbody; }
		}

		public Renderer renderer
		{
			get { return m_GameObject.renderer; }
		}

		public Camera camera
		{
			get { return m_GameObject.camera; }
		}

		public Collider collider
		{
			get { return m_GameObject.collider; }
		}
	}

	public partial class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (gameObject.activeInHierarchy && m_Awoken)
					EngineHost.Invoke(this, value ? "OnEnable" : "OnDisable", null);
			}
		}

		internal bool m_Awoken;
		internal bool m_Started;

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && gameObject.activeInHierarchy; }
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine);
		}
	}

	public partial class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			// No Awake or OnEnable is sent to the new instance here, unlike Unity, which calls
			// both.
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			return so;
		}
	}
}
