// Stand-in for the Unity engine's input: touches, the mouse and keys, fed by the player or the tests
// through EngineHost.Touch and EngineHost.PressKey for the next frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static partial class Input
	{
		static readonly List<Touch> s_NextTouches = new List<Touch>();
		static readonly HashSet<KeyCode> s_NextKeys = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];
		static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static Vector3 s_MousePosition;
		static bool s_MouseDown, s_MouseHeld, s_MouseUp;

		public static int touchCount
		{
			get { return s_Touches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])s_Touches.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_MouseDown;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && (s_MouseDown || s_MouseHeld);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_MouseUp;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_Keys.Contains(key);
		}

		internal static void Feed(Vector2 position, TouchPhase phase, int fingerId)
		{
			s_NextTouches.RemoveAll(t => t.fingerId == fingerId);
			s_NextTouches.Add(new Touch { fingerId = fingerId, position = position, phase = phase });
		}

		internal static void Press(KeyCode key)
		{
			s_NextKeys.Add(key);
		}

		internal static void BeginFrame()
		{
			s_Touches = s_NextTouches.ToArray();
			s_NextTouches.Clear();
			s_Keys = new HashSet<KeyCode>(s_NextKeys);
			s_NextKeys.Clear();
			s_MouseDown = s_MouseUp = false;
			// The mouse exists only as finger 0's touch: button 0 goes down on Began, goes up on
			// Ended or Canceled, and stays held in between, even in frames with no touch. Other
			// buttons never report, and mousePosition keeps the last touch, unlike Unity, where
			// the mouse is the real pointer.
			Touch? first = s_Touches.Where(t => t.fingerId == 0).Cast<Touch?>().FirstOrDefault();
			if (first.HasValue)
			{
				s_MousePosition = first.Value.position;
				s_MouseDown = first.Value.phase == TouchPhase.Began;
				s_MouseUp = first.Value.phase == TouchPhase.Ended || first.Value.phase == TouchPhase.Canceled;
				s_MouseHeld = !s_MouseUp;
			}
		}

		internal static void Reset()
		{
			s_NextTouches.Clear();
			s_NextKeys.Clear();
			s_Touches = new Touch[0];
			s_Keys = new HashSet<KeyCode>();
			s_MousePosition = Vector3.zero;
			s_MouseDown = s_MouseHeld = s_MouseUp = false;
		}
	}

	public static partial class EngineHost
	{
		/// <summary>A touch (and mouse button 0 for finger 0) that Input reports during the next frame.</summary>
		public static void Touch(Vector2 screenPosition, TouchPhase phase, int fingerId = 0)
		{
			Input.Feed(screenPosition, phase, fingerId);
		}

		/// <summary>A key that Input reports as pressed during the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}
	}
}
