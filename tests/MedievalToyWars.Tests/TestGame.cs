using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using peldador.Ads;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Messaging;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Store.Managers;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Loading;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.UpdateSystem;
using peldador.Utils.LayerSystem;
using UnityEngine;
using UnityPlayer;
using Xunit;
using GameObjectExtensions = peldador.Utils.GameObjectExtensions;
using LocalizationManager = peldador.Utils.LocalizationManager;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MedievalToyWars.Tests
{
	/// <summary>
	/// What the tests share: the game as a new process finds it, on a save of its own, and the
	/// taps, presses and reflection the tests drive it with. The engine's and the game's state is
	/// static, so tests run one at a time.
	/// </summary>
	static class TestGame
	{
		private const string DATA_PATH = "UNITY_PERSISTENT_DATA_PATH";
		private const string ONLINE = "UNITY_INTERNET_REACHABLE";
		private const string ANALYTICS = "ANALYTICS_URL";
		public const string DIAMONDS = "Diamonds";
		private const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static string sRunDataPath;

		/// <summary>
		/// What runs no test still saves outside the working folder. Analytics is posted to a
		/// loopback port nothing listens on, unless the run names an address of its own.
		/// </summary>
		[ModuleInitializer]
		internal static void Initialize()
		{
			sRunDataPath = NewSaveFolder();
			Environment.SetEnvironmentVariable(DATA_PATH, sRunDataPath);
			if (Environment.GetEnvironmentVariable(ANALYTICS) == null)
			{
				Environment.SetEnvironmentVariable(ANALYTICS, "http://127.0.0.1:9/analytics/");
			}
		}

		#region Starting

		/// <summary>
		/// No object, a save folder of its own, and the game's statics as a new process has them;
		/// no scene is loaded.
		/// </summary>
		public static void NewProcess(bool online = false)
		{
			Environment.SetEnvironmentVariable(DATA_PATH, NewSaveFolder());
			SetOnline(online);
			EngineHost.Reset();
			FlurryAnalytics.LoggedEvents.Clear();
			NativeToolkit.ScheduledNotifications.Clear();

			// A new process has no handler on a static event. Kept, the handlers of destroyed
			// objects (tremble effect, map, store cards, analytics listeners) would still run, and
			// those each boot adds (ValuesAccountant, VideoRewardManager, ad providers) twice.
			// LoadingManager keeps its own: its event's two handlers are static, added once, and
			// its view factory is given on each start. ShoppingManager's static constructor reads
			// the currencies: before they are loaded it has not run, and its events are empty.
			foreach (FieldInfo field in typeof(Main).Assembly.GetTypes()
				.Where(type => !type.ContainsGenericParameters && !type.IsDefined(typeof(CompilerGeneratedAttribute)) && type != typeof(LoadingManager)
					&& (type != typeof(ShoppingManager) || CurrenciesDatabase.Instance != null))
				.SelectMany(type => type.GetFields(BindingFlags.Static | ALL))
				.Where(field => typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly))
			{
				field.SetValue(null, null);
			}
			// What the game keeps for the whole run: the message queues and pending map
			// animations (made on first use), the update system and its version fetcher, the retry
			// counters, the video reward cooldown, the last advertised level, the video's mute and
			// the level analytics follows.
			Renew(typeof(LevelEndedMessageCentral), typeof(MapMessageCentral), typeof(FlagAnimationSetter),
				typeof(MapElementAnimationSetter), typeof(UpdateSystemManagerWrapper), typeof(RetryCounters), typeof(VideoRewardManager),
				typeof(ConsumableAdvertisingManager), typeof(AdsManager), typeof(AnalyticsController), typeof(RestartAdvisor), typeof(UnlockAdvisor));
			typeof(GameplayTextureLoader).GetField("sCurrentChapterIdentification", BindingFlags.Static | ALL).SetValue(null, null);
		}

		/// <summary>
		/// A new process, booted.
		/// </summary>
		public static void Start(bool online = false)
		{
			NewProcess(online);
			Boot();
		}

		/// <summary>
		/// Loads scene Boot as the player does and runs its first frame, at whose end Main loads
		/// Splash. On a save already written, this is the game started again.
		/// </summary>
		public static void Boot()
		{
			EngineHost.Reset();
			// The mediator makes its object in its static constructor, once.
			if (AdsMediator.Instance == null)
			{
				Renew(typeof(AdsMediator));
			}
			SceneTable.Register();
			Application.LoadLevel(SceneTable.Boot);
			// Main has woken. The store's builders made their card pools once, in a pool manager
			// since destroyed: each card's pool is made again, as the builders make it.
			foreach (object builder in new object[] { StoreConfiguration.CHAPTER_STORE_BUILDER, StoreConfiguration.COIN_STORE_BUILDER, StoreConfiguration.HAT_STORE_BUILDER, StoreConfiguration.CANNON_STORE_BUILDER })
			{
				MethodInfo createModel = builder.GetType().GetMethod("CreateModel", BindingFlags.Instance | ALL);
				foreach (object item in (IEnumerable)GetField<object>(builder, "mStoreItems"))
				{
					createModel.Invoke(builder, new[] { item });
				}
			}
			// Their static constructors read the save, which is open now.
			Renew(typeof(GnomeAppearanceManager), typeof(ReviewTextProvider));
			EngineHost.Frame();
		}

		/// <summary>
		/// The environment as the tests found it.
		/// </summary>
		public static void End()
		{
			Environment.SetEnvironmentVariable(DATA_PATH, sRunDataPath);
			SetOnline(false);
		}

		public static void SetOnline(bool online)
		{
			Environment.SetEnvironmentVariable(ONLINE, online ? "1" : null);
		}

		public static void RunUntilScene(string sceneName)
		{
			for (int i = 0; i < 600 && Application.loadedLevelName != sceneName; i++)
			{
				EngineHost.Frame();
			}
			Assert.Equal(sceneName, Application.loadedLevelName);
		}

		private static string NewSaveFolder()
		{
			return Path.Combine(Path.GetTempPath(), "MedievalToyWars.Tests", Guid.NewGuid().ToString("N"));
		}

		/// <summary>
		/// Each type's static fields back to their defaults, then its static constructor run
		/// again, as in a new process.
		/// </summary>
		private static void Renew(params Type[] types)
		{
			foreach (Type type in types)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | ALL).Where(field => !field.IsInitOnly && !field.IsLiteral))
				{
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
				if (type.TypeInitializer != null)
				{
					// Reflection runs a static constructor once a process; a call from IL runs it again.
					DynamicMethod rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, type.Module, true);
					ILGenerator il = rerun.GetILGenerator();
					il.Emit(OpCodes.Call, type.TypeInitializer);
					il.Emit(OpCodes.Ret);
					((Action)rerun.CreateDelegate(typeof(Action)))();
				}
			}
		}

		#endregion

		#region Driving

		/// <summary>
		/// A finger down and up on the object's collider, through the camera of the view it
		/// belongs to.
		/// </summary>
		public static void Tap(GameObject target)
		{
			Tap(GameObjectExtensions.GetParentCamera(target).WorldToScreenPoint(target.GetComponent<Collider>().bounds.center));
		}

		/// <summary>
		/// A tap on the button that the view's field holds.
		/// </summary>
		public static void Tap(Component view, string buttonField)
		{
			object button = GetField<object>(view, buttonField);
			Tap(button as GameObject ?? ((Component)button).gameObject);
		}

		public static void Tap(Vector3 screenPosition)
		{
			EngineHost.Touch(screenPosition, TouchPhase.Began);
			EngineHost.Frame();
			EngineHost.Touch(screenPosition, TouchPhase.Ended);
			EngineHost.Frame();
		}

		/// <summary>
		/// Runs what a tap on the named button of a receiver runs: its release action, given the
		/// button.
		/// </summary>
		public static void Press(IInputReceivable receiver, string buttonName)
		{
			foreach (object action in GetField<IList>(receiver, "mButtonActions"))
			{
				if (GetField<string>(action, "Name") == buttonName)
				{
					GameObject button = GetField<GameObject>(action, "Target") ?? receiver.GetComponentsInChildren<Transform>(true).Where(child => child.name == buttonName).Select(child => child.gameObject).FirstOrDefault();
					GetField<Action<GameObject>>(action, "OnUp")(button);
					return;
				}
			}
			Assert.Fail("No button " + buttonName);
		}

		/// <summary>
		/// A tap on a popup's button by its place: 0 is "no", 1 is "yes" in a two-button popup.
		/// </summary>
		public static void TapPopupButton(PopupView popup, int index)
		{
			Tap(GetField<PopupButton[]>(popup, "_buttons")[index].gameObject);
		}

		/// <summary>
		/// The map's flag of the level.
		/// </summary>
		public static LevelShortcut Flag(LevelIdentification level)
		{
			return UnityEngine.Object.FindObjectsOfType<LevelShortcut>().Single(shortcut => shortcut.Identification.Equals(level));
		}

		public static T TopLayerOrNull<T>() where T : Component
		{
			GameObject top = LayerManager.Instance.GetCurrentTopLayer();
			return top == null ? null : top.GetComponent<T>();
		}

		public static T TopLayer<T>() where T : Component
		{
			T layer = TopLayerOrNull<T>();
			Assert.True(layer != null, "The top layer is not a " + typeof(T).Name);
			return layer;
		}

		public static void SetDiamonds(float value)
		{
			CurrencyManager.Instance.RemoveValue(DIAMONDS, CurrencyManager.Instance.GetValue(DIAMONDS));
			CurrencyManager.Instance.AddValue(DIAMONDS, value);
		}

		/// <summary>
		/// An interface text.
		/// </summary>
		public static string Text(string key)
		{
			return LocalizationManager.GetText("INTERFACE", key);
		}

		#endregion

		#region Building and reflection

		public static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		/// <summary>
		/// A field of the object's class or of a base class, serialized or private.
		/// </summary>
		public static void SetField(object target, string name, object value)
		{
			FindField(target.GetType(), name).SetValue(target, value);
		}

		public static T GetField<T>(object target, string name)
		{
			return (T)FindField(target.GetType(), name).GetValue(target);
		}

		private static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, BindingFlags.Instance | ALL);
				if (field != null)
				{
					return field;
				}
			}
			throw new MissingFieldException(type.Name, name);
		}

		public static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
		{
			Assert.True((expected - actual).magnitude <= tolerance, "Expected " + expected + " but was " + actual);
		}

		public static void AssertNear(Color expected, Color actual)
		{
			Assert.True(Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b) + Mathf.Abs(expected.a - actual.a) < 0.01f, "Expected " + expected + " but was " + actual);
		}

		#endregion
	}
}
