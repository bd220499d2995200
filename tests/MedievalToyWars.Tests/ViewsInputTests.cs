/*
 * Drives the layer, input, pause, scheduling, pooling and loading services through the test engine
 * host and checks the behaviour that screens rely on. Most tests call StartServices to bring the
 * services up in Main's order. They then build a camera, layers and box colliders, and feed
 * touches, taps and key presses frame by frame. The boot test instead starts from NewProcess and
 * Boot. Dispose calls End after each test, and RootViewProbe stands in for a scene root so that
 * starts and Escape presses can be counted.
 */
using System.Collections.Generic;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Store.Managers;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using UnityEngine;
using Xunit;
using static MedievalToyWars.Tests.TestGame;

namespace MedievalToyWars.Tests
{
	public class ViewsInputTests : System.IDisposable
	{
		/// <summary>
		/// A scene's root view whose Awake adds a layer, as MapView does.
		/// </summary>
		class RootViewProbe : IInputReceivable
		{
			/// <summary>
			/// Counts OnStart calls. Each loaded scene's root must reach exactly 1.
			/// </summary>
			public int Starts;
			/// <summary>
			/// Counts Escape presses that get down to the root. OnEscapeKeyDown returns true.
			/// </summary>
			public int EscapeKeys;
			/// <summary>
			/// Set in Awake and compared with the current top layer.
			/// </summary>
			public DynamicInputReceivable AwakeLayer;

			void Awake()
			{
				AwakeLayer = DynamicInputReceivable.Create();
				LayerManager.Instance.AddLayerOnTop(AwakeLayer.gameObject);
			}

			public override void OnStart()
			{
				Starts++;
			}

			public override bool OnEscapeKeyDown()
			{
				EscapeKeys++;
				return true;
			}
		}

		public void Dispose()
		{
			End();
		}

		/// <summary>
		/// The services of this area as Main starts them.
		/// </summary>
		static void StartServices()
		{
			NewProcess();
			CodeAnimationManager.Initialize();
			LayerManager.Initialize();
			InputManager.Initialize();
			GameTimeScheduler.Initialize();
			NextFrameScheduler.Initialize();
			PhysicsPauseManager.Initialize();
			PoolManager.Initialize();
			// The factory pops a LoadingView from the pool, so PoolManager is initialized first.
			LoadingManager.Initialize(() =>
			{
				LoadingView loadingView = PoolManager.Instance.PopWithoutPoolElement<LoadingView>();
				loadingView.Show();
				return loadingView;
			});
			LoadingManagerAdditions.Initialize();
		}

		static DynamicInputReceivable AddLayer(string name)
		{
			DynamicInputReceivable layer = DynamicInputReceivable.Create(name);
			LayerManager.Instance.AddLayerOnTop(layer.gameObject);
			return layer;
		}

		static Camera CreateCamera()
		{
			return new GameObject("Camera").AddComponent<Camera>();
		}

		static GameObject CreateBox(string name, Vector3 position, Vector3 size)
		{
			GameObject box = new GameObject(name);
			box.transform.position = position;
			box.AddComponent<BoxCollider>().size = size;
			return box;
		}

		/// <summary>
		/// A PopupView as the game loads it.
		/// </summary>
		static GameObject CreatePopupView()
		{
			return (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Views/PopupView"));
		}

		// ----- jobs -----

		[Fact]
		public void BootStartsMainWhichShowsSplashThenLoadsMapBehindTheLoadingViewAfterTwoSeconds()
		{
			NewProcess();
			List<string> loadedScenes = new List<string>();
			System.Action<string> onSceneLoaded = loadedScenes.Add;
			// The handler is removed in finally, so a failing assertion does not leave it attached
			// to EngineHost for later tests.
			EngineHost.SceneLoaded += onSceneLoaded;
			try
			{
				Boot();
				// The map scene itself is the map issue's; an empty one stands for it here.
				EngineHost.Scenes[Scenes.Map.ToString()] = () => new GameObject("Map");
				Assert.NotNull(Object.FindObjectOfType<Main>());
				Assert.Equal(60, Application.targetFrameRate);
				// At 1.9 s the splash is still the loaded level. The map then has up to 30 frames
				// to arrive.
				EngineHost.RunSeconds(1.9f);
				Assert.Equal("Splash", Application.loadedLevelName);

				for (int i = 0; i < 30 && Application.loadedLevelName != "Map"; i++)
				{
					EngineHost.Frame();
				}
				Assert.Equal("Map", Application.loadedLevelName);
				// On the frame the map arrives, the loading view is still up and input is off. One
				// frame later the view is gone and input is back.
				Assert.NotNull(Object.FindObjectOfType<LoadingView>());
				Assert.False(LayerManager.Instance.ListenInputs);

				EngineHost.Frame();
				Assert.Null(Object.FindObjectOfType<LoadingView>());
				Assert.True(LayerManager.Instance.ListenInputs);
				Assert.Equal(new[] { "Boot", "Splash", "Map" }, loadedScenes);
			}
			finally
			{
				EngineHost.SceneLoaded -= onSceneLoaded;
			}
		}

		[Fact]
		public void PopupOpensOnTopRunsTheTouchedButtonAndGivesInputBackWhenClosed()
		{
			StartServices();
			Camera camera = CreateCamera();
			DynamicInputReceivable below = AddLayer("Below");
			int belowTaps = 0;
			below.AddClickableObject(CreateBox("Target", Vector3.zero, new Vector3(8f, 6f, 1f)), go => { }, go => belowTaps++);

			int yesTaps = 0;
			GameObject popup = CreatePopupView();
			// NO is passed first and removes the popup. The tests find it as Button0 and YES as
			// Button1.
			LayerManager.Instance.AddLayerOnTop(popup, true, new PopupDatapack(PopupType.TwoButtons, PopupSizes.Medium, "Sure?",
				new PopupDatapack.ButtonDefinition("NO", () => LayerManager.Instance.RemoveLayer(popup, false, true), true),
				new PopupDatapack.ButtonDefinition("YES", () => yesTaps++)));
			EngineHost.RunSeconds(0.5f);
			Assert.Same(popup, LayerManager.Instance.GetCurrentTopLayer());

			Tap(camera.WorldToScreenPoint(popup.transform.Find("Button1").position));
			Assert.Equal(1, yesTaps);
			// The popup's background keeps the touch from the layer below.
			Tap(camera.WorldToScreenPoint(Vector3.zero));
			Assert.Equal(0, belowTaps);

			Tap(camera.WorldToScreenPoint(popup.transform.Find("Button0").position));
			// Unity's overloaded == reports the destroyed popup as null. With the lower layer on
			// top again, the same tap at the origin now counts.
			Assert.True(popup == null);
			Assert.Same(below.gameObject, LayerManager.Instance.GetCurrentTopLayer());
			Tap(camera.WorldToScreenPoint(Vector3.zero));
			Assert.Equal(1, belowTaps);
			Assert.Equal(1, yesTaps);
		}

		// ----- rules the jobs rest on -----

		[Fact]
		public void ButtonRunsOnlyWhenEnabledAndTouchedFromBeginToEndAndOtherTouchesGoDown()
		{
			StartServices();
			Camera camera = CreateCamera();
			DynamicInputReceivable lower = AddLayer("Lower");
			// Six units wide at x 0, the lower button spans x -3 to 3, so it lies under the upper
			// button at x -2.
			GameObject lowerButton = CreateBox("LowerButton", new Vector3(0f, -1f, 0f), new Vector3(6f, 1f, 1f));
			Vector3 lowerButtonScreenPosition = camera.WorldToScreenPoint(lowerButton.transform.position);
			int lowerTaps = 0;
			lower.AddClickableObject(lowerButton, go => { }, go => lowerTaps++);
			DynamicInputReceivable upper = AddLayer("Upper");
			GameObject button = CreateBox("Button", new Vector3(-2f, -1f, 0f), Vector3.one);
			button.transform.parent = upper.UniqueLayer.transform;
			int downs = 0;
			int ups = 0;
			upper.RegisterButtonAction("Button", go => downs++, go => ups++);

			// A touch that begins on the button and ends off it runs only the down action.
			EngineHost.Touch(camera.WorldToScreenPoint(button.transform.position), TouchPhase.Began);
			EngineHost.Frame();
			EngineHost.Touch(camera.WorldToScreenPoint(Vector3.zero), TouchPhase.Ended);
			EngineHost.Frame();
			Assert.Equal(1, downs);
			Assert.Equal(0, ups);

			Tap(camera.WorldToScreenPoint(button.transform.position));
			Assert.Equal(1, ups);

			// A disabled button takes no touch: it goes down to the button below it.
			upper.SetInputStateOnComponent("Button", false);
			// The tap reaches the lower button, while the disabled button's up action stays at 1.
			Tap(camera.WorldToScreenPoint(button.transform.position));
			Assert.Equal(2, downs);
			Assert.Equal(1, ups);
			Assert.Equal(1, lowerTaps);

			Tap(lowerButtonScreenPosition);
			Assert.Equal(2, lowerTaps);

			// After the removal and one frame, a tap at that spot reaches no button.
			LayerManager.Instance.RemoveLayer(lower.gameObject, false, true);
			EngineHost.Frame();
			Tap(lowerButtonScreenPosition);
			Assert.Equal(2, lowerTaps);
		}

		[Fact]
		public void EscapeGoesDownFromTheTopPopupOnlyWhileInputsAreListened()
		{
			StartServices();
			CreateCamera();
			int backs = 0;
			int closes = 0;
			GameObject lowerPopup = CreatePopupView();
			// Escape runs the NO button, the one given true. Its action only counts, so this popup
			// stays on top.
			LayerManager.Instance.AddLayerOnTop(lowerPopup, false, new PopupDatapack(PopupType.TwoButtons, PopupSizes.Medium, "Sure?",
				new PopupDatapack.ButtonDefinition("NO", () => backs++, true),
				new PopupDatapack.ButtonDefinition("YES", () => { })));
			GameObject topPopup = CreatePopupView();
			LayerManager.Instance.AddLayerOnTop(topPopup, true, new PopupDatapack(PopupType.SimpleMessage, PopupSizes.Tiny, "Hello", () => closes++));

			// With ListenInputs off, Escape changes nothing. With it back on, the first press
			// closes the top popup and calls its close action, and the second reaches the lower
			// popup.
			LayerManager.Instance.ListenInputs = false;
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Frame();
			Assert.Same(topPopup, LayerManager.Instance.GetCurrentTopLayer());

			LayerManager.Instance.ListenInputs = true;
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Frame();
			Assert.Same(lowerPopup, LayerManager.Instance.GetCurrentTopLayer());
			Assert.Equal(1, closes);
			Assert.Equal(0, backs);

			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Frame();
			Assert.Equal(1, backs);
			Assert.Same(lowerPopup, LayerManager.Instance.GetCurrentTopLayer());
		}

		[Fact]
		public void TouchOffTheButtonsDragsTheScrollingAreaWithinItsChildren()
		{
			StartServices();
			Camera camera = CreateCamera();
			DynamicInputReceivable layer = AddLayer("Cards");
			// Cards at x 0, 2 and 4 bound the scroll. Content moves left to x -4 at most and right
			// to x 0 at most.
			GameObject content = Child(layer.UniqueLayer.gameObject, "Content");
			ScrollingArea scrollingArea = content.AddComponent<ScrollingArea>();
			for (int i = 0; i < 3; i++)
			{
				Child(content, "Card" + i).transform.localPosition = new Vector3(2f * i, 1f, 0f);
			}
			scrollingArea.Initialize();

			EngineHost.Touch(camera.WorldToScreenPoint(Vector3.zero), TouchPhase.Began);
			EngineHost.Frame();
			// A drag of (-1, 0.5) moves the content by -1 along x only.
			EngineHost.Touch(camera.WorldToScreenPoint(new Vector3(-1f, 0.5f, 0f)), TouchPhase.Moved);
			EngineHost.Frame();
			AssertNear(new Vector3(-1f, 0f, 0f), content.transform.localPosition, 0.0005f);
			// Released, it glides on until the last card is at the origin.
			EngineHost.Touch(camera.WorldToScreenPoint(new Vector3(-1f, 0.5f, 0f)), TouchPhase.Ended);
			EngineHost.RunSeconds(2f);
			AssertNear(new Vector3(-4f, 0f, 0f), content.transform.localPosition, 0.0005f);

			// ScrollTo brings the given point to the origin. x 2 gives -2, while x -5 would need
			// +5 and is held at 0.
			scrollingArea.ScrollTo(new Vector3(2f, 1f, 0f));
			AssertNear(new Vector3(-2f, 0f, 0f), content.transform.localPosition, 0.0005f);
			scrollingArea.ScrollTo(new Vector3(-5f, 1f, 0f));
			AssertNear(Vector3.zero, content.transform.localPosition, 0.0005f);
		}

		[Fact]
		public void RootViewOfEachLoadedSceneStartsOnceAtTheBottomOfTheStack()
		{
			StartServices();
			// Each load of Probe builds a new root, so the second load yields a different
			// RootViewProbe.
			EngineHost.Scenes["Probe"] = () => new GameObject("Probe").AddComponent<RootViewProbe>();
			Application.LoadLevel("Probe");
			RootViewProbe firstRoot = Object.FindObjectOfType<RootViewProbe>();
			// After two frames the root has started once and its Awake layer is on top, yet Escape
			// still reaches the root beneath it.
			EngineHost.RunFrames(2);
			Assert.Equal(1, firstRoot.Starts);
			Assert.Same(firstRoot.AwakeLayer.gameObject, LayerManager.Instance.GetCurrentTopLayer());
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Frame();
			Assert.Equal(1, firstRoot.EscapeKeys);

			Application.LoadLevel("Probe");
			RootViewProbe secondRoot = Object.FindObjectOfType<RootViewProbe>();
			EngineHost.Frame();
			Assert.NotSame(firstRoot, secondRoot);
			Assert.Equal(1, secondRoot.Starts);
			Assert.Same(secondRoot.AwakeLayer.gameObject, LayerManager.Instance.GetCurrentTopLayer());
		}

		[Fact]
		public void PooledViewGoesBackToItsPoolAfterItsRemovalEffectAndIsPoppedAgain()
		{
			StartServices();
			MiniLoadingView.Show();
			MiniLoadingView shown = Object.FindObjectOfType<MiniLoadingView>();
			Assert.Same(shown.gameObject, LayerManager.Instance.GetCurrentTopLayer());
			// The pool grows when its only copy is out.
			MiniLoadingView other = PoolManager.Instance.PopWithoutPoolElement<MiniLoadingView>();
			Assert.NotSame(shown, other);

			// The view stays active during its removal effect. By 0.5 s it is inactive, no layer
			// is left, and the next Show reuses that same object.
			MiniLoadingView.Remove();
			Assert.True(shown.gameObject.activeSelf);
			EngineHost.RunSeconds(0.5f);
			Assert.False(shown.gameObject.activeSelf);
			Assert.Null(LayerManager.Instance.GetCurrentTopLayer());

			MiniLoadingView.Show();
			Assert.True(shown.gameObject.activeSelf);
			Assert.Same(shown.gameObject, LayerManager.Instance.GetCurrentTopLayer());
		}

		[Fact]
		public void SchedulesRunTheirRepetitionsInGameTimeAndCanBePausedRemovedOrStopped()
		{
			StartServices();
			int counted = 0;
			void Count()
			{
				counted++;
			}
			int repeated = 0;
			int nextFrameRuns = 0;

			// Three runs 0.5 s apart fall at 0.5, 1.0 and 1.5 s: none by 0.4 s and all three by
			// 1.6 s. By then the 1 s repeat and the next-frame action have each run once.
			GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, Count, 3, 0.5f);
			SchedulePayload forever = GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, () => repeated++, 1f);
			NextFrameScheduler.Schedule(() => nextFrameRuns++);
			Assert.Equal(0, nextFrameRuns);
			EngineHost.RunSeconds(0.4f);
			Assert.Equal(0, counted);
			Assert.Equal(1, nextFrameRuns);
			EngineHost.RunSeconds(1.2f);
			Assert.Equal(3, counted);
			Assert.Equal(1, repeated);

			// With timeScale 0, two real seconds add no game time, so nothing runs.
			Time.timeScale = 0f;
			EngineHost.RunSeconds(2f);
			Assert.Equal(1, repeated);

			Time.timeScale = 1f;
			GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, Count, 5, 0.5f);
			// Paused at once, the five-run schedule does nothing in 0.6 s while forever reaches
			// its second run. After resuming, 0.55 s gives exactly one run, so paused time did not
			// count toward the 0.5 s interval.
			GameTimeScheduler.SetPause(Count, true);
			EngineHost.RunSeconds(0.6f);
			Assert.Equal(3, counted);
			Assert.Equal(2, repeated);
			GameTimeScheduler.SetPause(Count, false);
			EngineHost.RunSeconds(0.55f);
			Assert.Equal(4, counted);

			// RemoveAll drops every schedule of Count and Stop ends forever, so two more seconds
			// change no count.
			GameTimeScheduler.RemoveAll(Count);
			forever.Stop();
			EngineHost.RunSeconds(2f);
			Assert.Equal(4, counted);
			Assert.Equal(2, repeated);
		}

		[Fact]
		public void PausesNestAndFreezeBodiesAndPausableBehavioursUntilTheLastResume()
		{
			StartServices();
			Rigidbody body = new GameObject("Body").AddComponent<Rigidbody>();
			body.velocity = new Vector3(1f, 2f, 0f);
			PausableBehaviour pausable = new GameObject("Pausable").AddComponent<PausableBehaviour>();
			int changes = 0;
			pausable.PauseStateChanged += changed => changes++;
			GameObject group = new GameObject("Group");
			group.AddComponent<PausableBehaviourGroup>();
			// Although inactive inside a PausableBehaviourGroup, Parked still pauses and resumes
			// with the rest.
			PausableBehaviour parked = Child(group, "Parked").AddComponent<PausableBehaviour>();
			parked.gameObject.SetActive(false);

			// Pauses nest. After two Pause calls one Resume keeps everything paused. The second
			// restores the body's velocity and non-kinematic state, and the pausable reports two
			// changes in all, not one per call.
			PhysicsPauseManager.Instance.Pause();
			PhysicsPauseManager.Instance.Pause();
			Assert.True(body.isKinematic);
			Assert.True(pausable.IsPaused);
			Assert.True(parked.IsPaused);
			PhysicsPauseManager.Instance.Resume();
			Assert.True(pausable.IsPaused);

			PhysicsPauseManager.Instance.Resume();
			Assert.False(body.isKinematic);
			Assert.Equal(new Vector3(1f, 2f, 0f), body.velocity);
			Assert.False(pausable.IsPaused);
			Assert.False(parked.IsPaused);
			Assert.Equal(2, changes);

			// A Resume with nothing paused is not banked, so one Pause afterwards pauses again.
			PhysicsPauseManager.Instance.Resume();
			PhysicsPauseManager.Instance.Pause();
			Assert.True(pausable.IsPaused);
		}

		[Fact]
		public void LoadingCountsConsecutiveLoadsAndTheLevelsPlayedAfterTheSceneIsLoaded()
		{
			StartServices();
			// Level (0, 0, 1) is loaded twice in a row and (0, 0, 0) once, each into an empty
			// scene named by LevelNameProcessor.
			LevelIdentification secondLevel = new LevelIdentification(0, 0, 1);
			string secondLevelScene = LevelNameProcessor.GetSceneNameOfLevel(secondLevel);
			string firstLevelScene = LevelNameProcessor.GetSceneNameOfLevel(new LevelIdentification(0, 0, 0));
			EngineHost.Scenes[secondLevelScene] = () => new GameObject("Level");
			EngineHost.Scenes[firstLevelScene] = () => new GameObject("Level");
			EngineHost.Scenes["Map"] = () => new GameObject("Map");
			List<string> afterLoading = new List<string>();

			// The callback runs once the scene is loaded, so it sees the new level name with a
			// consecutive count of 1, then 2 on the reload.
			LoadingManager.LoadAnotherScene(secondLevelScene, () => afterLoading.Add(Application.loadedLevelName + LoadingManagerAdditions.CurrentSceneConsecutiveLoadingCount));
			EngineHost.Frame();
			LoadingManager.LoadAnotherScene(secondLevelScene, () => afterLoading.Add(Application.loadedLevelName + LoadingManagerAdditions.CurrentSceneConsecutiveLoadingCount));
			EngineHost.Frame();
			Assert.Equal(new[] { secondLevelScene + 1, secondLevelScene + 2 }, afterLoading);

			LoadingManager.LoadAnotherScene(firstLevelScene);
			EngineHost.Frame();
			LoadingManager.LoadAnotherScene("Map");
			// The three level loads count as 2 levels played. Loading Map then resets the
			// consecutive count to 1 and leaves the played count and the highest level, (0, 0, 1),
			// as they were.
			Assert.Equal(2, LoadingManagerAdditions.NumberOfLevelsPlayed);
			EngineHost.Frame();
			Assert.Equal(1, LoadingManagerAdditions.CurrentSceneConsecutiveLoadingCount);
			Assert.Equal(2, LoadingManagerAdditions.NumberOfLevelsPlayed);
			Assert.Equal(secondLevel, LoadingManagerAdditions.HigherLevelPlayed);
		}
	}
}
