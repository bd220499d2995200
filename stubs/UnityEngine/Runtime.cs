// Stand-in for the Unity engine's runtime services: Time, Debug, Application, Screen, the yield
// instructions and the attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Time
	{
		static float s_TimeScale = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value; }
		}

		/// <summary>
		/// Each frame advances by the fixed EngineHost.FrameStep, unlike Unity, which measures the
		/// real time between frames.
		/// </summary>
		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = EngineHost.FrameStep;
			deltaTime = EngineHost.FrameStep * s_TimeScale;
			unscaledTime += unscaledDeltaTime;
			time += deltaTime;
		}

		internal static void Reset()
		{
			s_TimeScale = 1f;
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
			frameCount = 0;
		}
	}

	public static partial class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static partial class Application
	{
		/// <summary>Not Unity API: the addresses that OpenURL was asked to open (nothing is opened).</summary>
		public static readonly List<string> OpenedUrls = new List<string>();

		/// <summary>Not Unity API: set when the game asked to quit; the player ends its run.</summary>
		public static bool QuitRequested { get; private set; }

		public static string loadedLevelName { get; private set; } = "";

		public static bool isPlaying
		{
			get { return true; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static NetworkReachability internetReachability
		{
			get
			{
				return Environment.GetEnvironmentVariable("UNITY_INTERNET_REACHABLE") == "1"
					? NetworkReachability.ReachableViaLocalAreaNetwork
					: NetworkReachability.NotReachable;
			}
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				return string.IsNullOrEmpty(path) ? System.IO.Path.GetFullPath("PlayerData") : path;
			}
		}

		public static void LoadLevel(string name)
		{
			EngineHost.RequestScene(name);
		}

		public static void OpenURL(string url)
		{
			OpenedUrls.Add(url);
		}

		public static void Quit()
		{
			QuitRequested = true;
		}

		internal static void SetLoadedLevel(string name)
		{
			loadedLevelName = name;
		}

		internal static void Reset()
		{
			OpenedUrls.Clear();
			QuitRequested = false;
			loadedLevelName = "";
		}
	}

	public static partial class Screen
	{
		public static int width
		{
			// Fixed here, unlike Unity, which gives the actual screen or window width.
			get { return 1136; }
		}

		public static int height
		{
			get { return 640; }
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool m_Done;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }

		public float progress
		{
			// Only 0 or 1 here, unlike Unity, which also reports values in between while loading.
			get { return isDone ? 1f : 0f; }
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0;
		internal readonly Type m_Type1;
		internal readonly Type m_Type2;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
			m_Type2 = requiredComponent3;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}
}
