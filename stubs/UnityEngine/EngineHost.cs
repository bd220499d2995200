// Stand-in for the Unity engine's player loop. Not Unity API: the hooks through which the
// player stand-in and the tests drive the engine (scene table, frames, input, reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		public const float FrameStep = 1f / 60f;

		/// <summary>The scene table that the player hands in: scene name, and what builds it.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		public static event Action<string> SceneLoaded;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Behaviour> s_PendingStart = new List<Behaviour>();
		static readonly List<CoroutineRunner> s_Coroutines = new List<CoroutineRunner>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_Messages = new Dictionary<string, MethodInfo>();
		static string s_PendingScene;
		static bool s_InFrame;

		internal static IEnumerable<GameObject> LiveObjects
		{
			get { return s_Objects.Where(go => !go.m_Destroyed).ToArray(); }
		}

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
		}

		/// <summary>Destroys every object at once and clears time, input, resources, prefs and scenes.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_PendingStart.Clear();
			s_Coroutines.Clear();
			s_Destroys.Clear();
			s_PendingScene = null;
			s_InFrame = false;
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			PlayerPrefs.Reset();
			Application.Reset();
			Physics.Reset();
			Random.seed = 0;
		}

		public static void RunSeconds(float seconds)
		{
			RunFrames((int)Math.Round(seconds / FrameStep));
		}

		public static void RunFrames(int frames)
		{
			for (int i = 0; i < frames; i++)
				Frame();
		}

		/// <summary>One frame: physics, Start, Update, coroutines, LateUpdate, end of frame.</summary>
		public static void Frame()
		{
			s_InFrame = true;
			try
			{
				Time.Advance();
				Input.BeginFrame();
				// Physics advances once per frame by the frame's delta, and no FixedUpdate message
				// is ever sent. Unity instead steps physics on a fixed timestep, zero or more
				// times a frame, and calls FixedUpdate before each step.
				Physics.Step(Time.deltaTime);
				RunStarts();
				foreach (Behaviour b in ActiveBehaviours())
					if (b.m_Started && IsRunning(b))
						Invoke(b, "Update", null);
				StepCoroutines(false);
				foreach (Behaviour b in ActiveBehaviours())
					if (b.m_Started && IsRunning(b))
						Invoke(b, "LateUpdate", null);
				StepCoroutines(true);
				ProcessDestroys();
			}
			finally
			{
				s_InFrame = false;
			}
			LoadPendingScene();
		}

		static bool IsRunning(Behaviour b)
		{
			return !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		static List<Behaviour> ActiveBehaviours()
		{
			var list = new List<Behaviour>();
			foreach (GameObject go in s_Objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components.ToArray())
						if (c is MonoBehaviour)
							list.Add((Behaviour)c);
			return list;
		}

		static void RunStarts()
		{
			while (s_PendingStart.Count > 0)
			{
				Behaviour[] batch = s_PendingStart.ToArray();
				s_PendingStart.Clear();
				foreach (Behaviour b in batch)
				{
					if (b.m_Started || b.m_Destroyed)
						continue;
					if (!IsRunning(b))
					{
						s_PendingStart.Add(b);
						continue;
					}
					b.m_Started = true;
					Invoke(b, "Start", null);
				}
				if (batch.All(b => !b.m_Started && !b.m_Destroyed && !IsRunning(b)))
					break;
			}
		}

		// ----- messages -----

		internal static MethodInfo FindMessage(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo found;
			if (s_Messages.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			s_Messages[key] = found;
			return found;
		}

		/// <summary>Calls a message method by name; a coroutine message is started. True if found.</summary>
		internal static bool Invoke(Component target, string name, object argument)
		{
			MethodInfo method = FindMessage(target.GetType(), name);
			if (method == null)
				return false;
			object[] args = method.GetParameters().Length == 0 ? null : new[] { argument };
			object result;
			try
			{
				result = method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				// An exception thrown by a message method is rethrown to the caller. Inside Frame
				// this skips the remaining behaviours, and it also skips any scene requested that
				// frame, because LoadPendingScene comes after the finally block. Unity instead
				// logs such an exception and carries on with the next behaviour.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && target is MonoBehaviour)
				StartCoroutine((MonoBehaviour)target, routine);
			return true;
		}

		/// <summary>Sends a message to every live behaviour (for example OnApplicationPause).</summary>
		public static void Broadcast(string name, object argument)
		{
			foreach (Behaviour b in ActiveBehaviours())
				if (!b.m_Destroyed)
					Invoke(b, name, argument);
		}

		// ----- lifecycle -----

		internal static void Awaken(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null)
			{
				Invoke(c, "Awake", null);
				return;
			}
			if (b.m_Awoken)
				return;
			b.m_Awoken = true;
			if (b is MonoBehaviour)
			{
				Invoke(b, "Awake", null);
				if (b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
					Invoke(b, "OnEnable", null);
				s_PendingStart.Add(b);
			}
		}

		/// <summary>Awakes (or enables) every component under a root that just became active.</summary>
		internal static void HierarchyActivationChanged(GameObject root, bool active)
		{
			var components = new List<Component>();
			CollectComponents(root.transform, components);
			foreach (Component c in components)
			{
				if (c.m_Destroyed)
					continue;
				Behaviour b = c as Behaviour;
				if (b == null)
					continue;
				if (active)
				{
					if (!b.m_Awoken)
						Awaken(b);
					else if (b.enabled && b is MonoBehaviour)
						Invoke(b, "OnEnable", null);
				}
				else if (b.m_Awoken && b.enabled && b is MonoBehaviour)
					Invoke(b, "OnDisable", null);
			}
		}

		static void CollectComponents(Transform t, List<Component> into)
		{
			if (!t.gameObject.m_ActiveSelf && into.Count > 0)
				return;
			into.AddRange(t.gameObject.m_Components);
			foreach (Transform child in t.m_Children.ToArray())
				if (child.gameObject.m_ActiveSelf)
					CollectComponents(child, into);
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			// Outside Frame, a Destroy with no delay runs at once, including OnDisable and
			// OnDestroy. Unity's Object.Destroy always waits until after the current Update loop.
			if (!s_InFrame && delay <= 0f)
				ProcessDestroys();
		}

		static void ProcessDestroys()
		{
			var due = s_Destroys.Where(d => d.Value <= Time.time).ToList();
			foreach (var d in due)
				s_Destroys.Remove(d);
			foreach (var d in due)
				DestroyNow(d.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_Children.ToArray())
					DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.m_Components.ToArray())
					DestroyComponent(c, active);
				go.m_Destroyed = true;
				Transform parent = go.transform.m_Parent;
				if (parent != null)
					parent.m_Children.Remove(go.transform);
				s_Objects.Remove(go);
				return;
			}
			Component component = obj as Component;
			if (component != null)
			{
				DestroyComponent(component, component.gameObject.activeInHierarchy);
				component.gameObject.m_Components.Remove(component);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.m_Destroyed)
				return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.m_Awoken)
			{
				if (active && b.enabled)
					Invoke(b, "OnDisable", null);
				Invoke(b, "OnDestroy", null);
			}
			c.m_Destroyed = true;
			s_Coroutines.RemoveAll(r => r.Owner == c);
		}

		// ----- scenes -----

		internal static void RequestScene(string name)
		{
			s_PendingScene = name;
			// Outside Frame, the scene is torn down and built before this call returns. Unity's
			// scene loading completes only in the next frame.
			if (!s_InFrame)
				LoadPendingScene();
		}

		static void LoadPendingScene()
		{
			string name = s_PendingScene;
			if (name == null)
				return;
			s_PendingScene = null;
			Action build;
			if (!Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the scene table.");
				return;
			}
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy)
					DestroyNow(go);
			Application.SetLoadedLevel(name);
			build();
			if (SceneLoaded != null)
				SceneLoaded(name);
		}

		// ----- coroutines -----

		sealed class CoroutineRunner
		{
			public MonoBehaviour Owner;
			public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
			public Coroutine Handle;
			public object Waiting;
			public float WaitUntil;
			public bool Done;
			public int SteppedFrame;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var runner = new CoroutineRunner { Owner = owner, Handle = new Coroutine() };
			runner.Stack.Push(routine);
			Step(runner);
			if (!runner.Done)
				s_Coroutines.Add(runner);
			return runner.Handle;
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (CoroutineRunner r in s_Coroutines.ToArray())
			{
				if (r.Done)
					continue;
				if (r.Owner.m_Destroyed || !r.Owner.gameObject.activeInHierarchy)
				{
					r.Done = true;
					s_Coroutines.Remove(r);
					continue;
				}
				if ((r.Waiting is WaitForEndOfFrame) != endOfFrame)
					continue;
				if ((r.SteppedFrame == Time.frameCount && !endOfFrame) || !Ready(r))
					continue;
				Step(r);
				if (r.Done)
					s_Coroutines.Remove(r);
			}
		}

		static bool Ready(CoroutineRunner r)
		{
			object w = r.Waiting;
			if (w is WaitForSeconds)
				return Time.time >= r.WaitUntil - 1e-5f;
			if (w is Coroutine)
				return ((Coroutine)w).m_Done;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			return true;
		}

		static void Step(CoroutineRunner r)
		{
			r.SteppedFrame = Time.frameCount;
			while (r.Stack.Count > 0)
			{
				IEnumerator top = r.Stack.Peek();
				if (!top.MoveNext())
				{
					r.Stack.Pop();
					continue;
				}
				object current = top.Current;
				IEnumerator nested = current as IEnumerator;
				if (nested != null)
				{
					r.Stack.Push(nested);
					continue;
				}
				r.Waiting = current;
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null)
					r.WaitUntil = Time.time + wait.m_Seconds;
				return;
			}
			r.Done = true;
			r.Handle.m_Done = true;
		}
	}
}
