/*
 * Checks what the game reports to its analytics plugins and the systems that depend on them: level
 * results, the review popup, pauses, the update system, the JSON-over-HTTP plugin and the
 * first-open date. xUnit builds a new instance for each test, so each test gets a fresh process of
 * the test game and ends it in Dispose. Most tests boot the game, drive it by frames, taps and
 * keys, and then read the events captured by a RecordingPlugin or by the static
 * FlurryAnalytics.LoggedEvents list. Some tests start the game a second time so that it reads only
 * the save written by the first run. The HTTP tests stand up a loopback listener and pump game
 * frames until a post arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using peldador.Analytics;
using peldador.Flurry;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Messaging;
using peldador.MedievalToyWars.Store.Managers;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.NewToyWars.UpdateSystem;
using peldador.Utils.UpdateSystem;
using UnityEngine;
using Xunit;

namespace MedievalToyWars.Tests
{
	public class AnalyticsTests : IDisposable
	{
		/// <summary>
		/// The only address the Sure button may open; it is compared with everything in
		/// Application.OpenedUrls.
		/// </summary>
		const string ReviewAddress = "http://services.example/redirectme.php?appAlias=TINY_EMPIRE";

		public AnalyticsTests()
		{
			TestGame.NewProcess();
		}

		public void Dispose()
		{
			TestGame.End();
		}

		/// <summary>
		/// Keeps every event in call order; an event logged without parameters is stored with a
		/// null dictionary.
		/// </summary>
		class RecordingPlugin : IAnalyticsPlugin
		{
			public readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

			public void LogEvent(string eventName)
			{
				Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, null));
			}

			public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
			{
				// Copies the dictionary, so a caller that reuses or changes its own dictionary
				// cannot alter an event already recorded.
				Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, new Dictionary<string, string>(parameters)));
			}
		}

		/// <summary>
		/// Appends its own version to a shared list when run, so a test can see which updates ran
		/// and in what order.
		/// </summary>
		class CountingUpdate : IUpdate
		{
			public readonly List<float> Runs;
			public readonly float Version;

			public CountingUpdate(List<float> runs, float version)
			{
				Runs = runs;
				Version = version;
			}

			public void Run()
			{
				Runs.Add(Version);
			}
		}

		/// <summary>
		/// Both versions can be set by the test; Sets counts the SetVersion calls, which shows
		/// whether the manager wrote the saved version back.
		/// </summary>
		class FixedVersionFetcher : IVersionFetcher<float>
		{
			public float Actual;
			public float Updated;
			public int Sets;

			public float GetActualVersion()
			{
				return Actual;
			}

			public float GetUpdatedVersion()
			{
				return Updated;
			}

			public void SetVersion(float version)
			{
				Actual = version;
				Sets++;
			}
		}

		/// <summary>Starts (or restarts, on the save already written) the game and waits for the map.</summary>
		static void StartGame()
		{
			// The list is static and shared, so it is cleared first and then holds only the events
			// from this start.
			FlurryAnalytics.LoggedEvents.Clear();
			TestGame.Boot();
			TestGame.RunUntilScene("Map");
			EngineHost.RunFrames(30);
		}

		/// <summary>
		/// Keeps only the event names in the given set, in logged order and with duplicates, so a
		/// test can check the order of particular events and ignore the rest.
		/// </summary>
		static string[] Names(IEnumerable<KeyValuePair<string, Dictionary<string, string>>> events, params string[] names)
		{
			return events.Select(e => e.Key).Where(name => Array.IndexOf(names, name) >= 0).ToArray();
		}

		static Dictionary<string, string> Parameters(IEnumerable<KeyValuePair<string, Dictionary<string, string>>> events, string name)
		{
			// Single throws if the event was logged zero times or more than once, so this also
			// asserts that it happened exactly once.
			return events.Single(e => e.Key == name).Value;
		}

		static PopupButton[] ShownPopupButtons()
		{
			// Only buttons active in the hierarchy count, so buttons the popup hides are left out.
			return UnityEngine.Object.FindObjectOfType<PopupView>().GetComponentsInChildren<PopupButton>().Where(button => button.gameObject.activeInHierarchy).ToArray();
		}

		static string Button(string key)
		{
			// Popup labels show the localized text upper-cased, so the expected label is built the
			// same way.
			return TestGame.Text(key).ToUpperInvariant();
		}

		// ----- the jobs -----

		[Fact]
		public void WinningALevelLogsFinishedLevelAndTheTriesCountersToEveryPlugin()
		{
			StartGame();
			var recorder = new RecordingPlugin();
			// Both plugins are registered so the test can show that each one receives the same
			// events.
			AnalyticsManager.Initialize(new IAnalyticsPlugin[] { new FlurryPlugin("YOUR_FLURRY_API_KEY", false), recorder });
			var level = new LevelIdentification(0, 1, 4);
			string id = level.ToUnderscoreString();
			string tries = "NumberOfTriesNeededToBeatLevel_" + id + "_ForTheFirstTime";
			string finished = "FinishedLevel_" + id;
			string triesWith3Stars = "NumberOfTriesNeededToBeatLevel_" + id + "_With3Stars";

			// Two shots on the wall kill both golems, with a shot left: three stars.
			LoadingManager.LoadAnotherScene(LevelNameProcessor.GetSceneNameOfLevel(level));
			EngineHost.RunFrames(3);
			GameplayTests.KillTheGolems();

			// The first-time tries counter comes before FinishedLevel, and the three-star counter
			// comes after it.
			Assert.Equal(new[] { tries, finished, triesWith3Stars }, Names(recorder.Events, tries, finished, triesWith3Stars));
			Assert.Equal(new[] { tries, finished, triesWith3Stars }, Names(FlurryAnalytics.LoggedEvents, tries, finished, triesWith3Stars));
			Assert.Equal("1", Parameters(recorder.Events, tries)["NumberOfTries"]);
			Assert.Equal("1", Parameters(FlurryAnalytics.LoggedEvents, triesWith3Stars)["NumberOfTries"]);
			Dictionary<string, string> parameters = Parameters(recorder.Events, finished);
			// Counts are sent as ranges: no stars yet falls in "0-20", and no gnomes killed is
			// sent as a plain "0".
			Assert.Equal(10, parameters.Count);
			Assert.Equal("0-20", parameters["CurrentStars"]);
			Assert.Equal("0", parameters["TotalGnomesEverKilled"]);
			// Assert.Equal compares the two dictionaries entry by entry, so Flurry received
			// exactly the same parameters.
			Assert.Equal(parameters, Parameters(FlurryAnalytics.LoggedEvents, finished));
		}

		[Fact]
		public void TheReviewMessageOffersNeverLaterAndSureAndSureOpensTheReviewAddress()
		{
			StartGame();
			var recorder = new RecordingPlugin();
			AnalyticsManager.Initialize(new IAnalyticsPlugin[] { recorder });
			var level = new LevelIdentification(0, 0, 2);
			bool hungUp = false;

			// True asks for the Never button; the callback flag shows that Deliver hands control
			// back once a choice is made.
			new ShowReviewMessage(level, true).Deliver(() => hungUp = true);
			EngineHost.RunSeconds(1f);

			PopupButton[] buttons = ShownPopupButtons();
			Assert.Equal(new[] { Button("NEVER_TEXT"), Button("LATER_TEXT"), Button("SURE_TEXT") }, buttons.Select(button => button.TextMesh.text));
			Assert.Empty(Application.OpenedUrls);

			// Index 2 is Sure, by the order asserted above.
			TestGame.Tap(buttons[2].gameObject);
			EngineHost.RunSeconds(1f);

			Assert.Equal(new[] { ReviewAddress }, Application.OpenedUrls);
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopupView>());
			// Choosing Sure also stops any later review offer and records the choice in the
			// level's event.
			Assert.True(SaveManagerAdditions.ShouldNeverOfferReview());
			Assert.Equal("Sure", Parameters(recorder.Events, "OfferedReviewOnLevel_" + level.ToUnderscoreString())["ReviewChoice"]);
			Assert.True(hungUp);
		}

		[Fact]
		public void TheUpdateSystemStoresTheBundleVersionFirstAndBringsAnOlderSaveUpToIt()
		{
			StartGame();
			// The first start must already have written the bundle's version into the save.
			float bundleVersion = BundleIdentifierDatabase.Instance.Entries.Version;
			Assert.True(SaveManager.HasVersionSetted());
			Assert.Equal(bundleVersion, SaveManager.GetVersion());

			var runs = new List<float>();
			// Registers an update at the bundle's version, rolls the save back one version and
			// writes it to the file. The restart then finds the older save and runs that update.
			UpdateSystemManagerWrapper.UpdateSystem.AddUpdate(bundleVersion, new CountingUpdate(runs, bundleVersion));
			SaveManager.SetVersion(bundleVersion - 1f);
			PersistenceBridge.PersistenceManager.Save();
			StartGame();

			// The update ran once, and the save now holds the bundle's version.
			Assert.Equal(new[] { bundleVersion }, runs);
			Assert.Equal(bundleVersion, SaveManager.GetVersion());
		}

		[Fact]
		public void APauseRaisesOnTrullyPausedReportsTheClosedGameEventsAndFlushesTheSave()
		{
			StartGame();
			var pauses = new List<bool>();
			// The handler is removed in finally, so Main's static event does not keep it after
			// this test, even if a broadcast throws.
			Action<bool> listener = pauses.Add;
			Main.OnTrullyPaused += listener;
			try
			{
				// Only the events from the three broadcasts below count.
				FlurryAnalytics.LoggedEvents.Clear();
				// Pause, resume, pause: two real pauses with a resume between them.
				EngineHost.Broadcast("OnApplicationPause", true);
				EngineHost.Broadcast("OnApplicationPause", false);
				EngineHost.Broadcast("OnApplicationPause", true);
			}
			finally
			{
				Main.OnTrullyPaused -= listener;
			}

			Assert.Equal(new[] { true, false, true }, pauses);
			// The first session is reported once; every real pause reports a closed game.
			Assert.Equal(new[] { "ClosedTheGame", "FinishedFirstSession", "ClosedTheGame" }, Names(FlurryAnalytics.LoggedEvents, "ClosedTheGame", "FinishedFirstSession"));
			// The first closed-game event names the scene that was showing.
			Assert.Equal("Map", FlurryAnalytics.LoggedEvents.First(e => e.Key == "ClosedTheGame").Value["SceneWhenTheGameWasClosed"]);

			// Started again on the file alone: what the pause changed was written.
			StartGame();
			// The restart reads only the file, so this value can only come from what the pause
			// wrote.
			Assert.False(SaveManagerAdditions.HasBroadcastedFirstSessionEvent());
		}

		// ----- the rules under them -----

		static int FreePort()
		{
			// Port 0 lets the system choose a free loopback port; the probe is stopped so the
			// HttpListener can take that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		static HttpListenerContext Receive(HttpListener listener)
		{
			Task<HttpListenerContext> received = listener.GetContextAsync();
			// Posts go out from coroutines, so game frames must keep running. The loop allows up
			// to 1000 frames with 5 ms sleeps before it reports that nothing was posted.
			for (int i = 0; i < 1000 && !received.IsCompleted; i++)
			{
				EngineHost.Frame();
				Thread.Sleep(5);
			}
			Assert.True(received.IsCompleted, "nothing was posted");
			// Result is read only after completion, so it does not block.
			return received.Result;
		}

		[Fact]
		public void WithANALYTICS_URLSetTheGamePostsItsEventsThere()
		{
			string url = "http://127.0.0.1:" + FreePort() + "/analytics/";
			// The previous value is restored in finally, and the variable is set only while the
			// game boots, so other tests never see it.
			string found = Environment.GetEnvironmentVariable("ANALYTICS_URL");
			using (var listener = new HttpListener())
			{
				listener.Prefixes.Add(url);
				listener.Start();
				Environment.SetEnvironmentVariable("ANALYTICS_URL", url);
				try
				{
					StartGame();
				}
				finally
				{
					Environment.SetEnvironmentVariable("ANALYTICS_URL", found);
				}
				// The king's introduction: its text typed at once, then closed.
				EngineHost.PressKey(KeyCode.Escape);
				EngineHost.RunSeconds(1f);
				EngineHost.PressKey(KeyCode.Escape);
				EngineHost.RunSeconds(3f);
				TestGame.Tap(TestGame.Flag(new LevelIdentification(0, 0, 0)).gameObject);

				string action = null;
				// Other events are answered and skipped. Each response is closed so the game's
				// request finishes, and the loop stops at the first-session event.
				while (action == null)
				{
					HttpListenerContext context = Receive(listener);
					using (JsonDocument json = JsonDocument.Parse(new StreamReader(context.Request.InputStream).ReadToEnd()))
					{
						if (json.RootElement.GetProperty("eventName").GetString() == "FirstSession_ClosedTheGameOrOpenedFirstLevel")
						{
							action = json.RootElement.GetProperty("parameters").GetProperty("Action").GetString();
						}
					}
					context.Response.Close();
				}
				Assert.Equal("OpenedFirstLevel", action);
			}
		}

		[Fact]
		public void RemoteJSONPluginPostsEachEventAsJSONToItsAddressAndReportsAFailedPost()
		{
			string url = "http://127.0.0.1:" + FreePort() + "/analytics/";
			using (var listener = new HttpListener())
			{
				listener.Prefixes.Add(url);
				listener.Start();
				AnalyticsInitializer host = new GameObject("Host").AddComponent<AnalyticsInitializer>();
				// The plugin runs its coroutines on the host component; 1.5 is the version written
				// into each body.
				var plugin = new RemoteJSONPlugin(url, routine => host.StartCoroutine(routine), 1.5f);
				var errors = new List<string>();
				plugin.OnError += errors.Add;

				plugin.LogEventWithParameters("FinishedLevel_0_1_4", new Dictionary<string, string> { { "CurrentStars", "0-20" } });
				HttpListenerContext context = Receive(listener);
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				context.Response.Close();

				Assert.Equal("POST", context.Request.HttpMethod);
				Assert.StartsWith("application/json", context.Request.ContentType);
				using (JsonDocument json = JsonDocument.Parse(body))
				{
					Assert.Equal("FinishedLevel_0_1_4", json.RootElement.GetProperty("eventName").GetString());
					// Compared to three decimal places, because the float 1.5 is read back as a
					// double.
					Assert.Equal(1.5, json.RootElement.GetProperty("version").GetDouble(), 3);
					Assert.Equal("0-20", json.RootElement.GetProperty("parameters").GetProperty("CurrentStars").GetString());
				}

				plugin.LogEvent("ClosedTheGame");
				context = Receive(listener);
				// A 500 answer makes the post fail, and the loop below pumps frames until OnError
				// fires.
				context.Response.StatusCode = 500;
				context.Response.Close();
				for (int i = 0; i < 1000 && errors.Count == 0; i++)
				{
					EngineHost.Frame();
					Thread.Sleep(5);
				}

				Assert.Equal(new[] { "HTTP 500" }, errors);
			}
		}

		[Fact]
		public void EventCountsFallIntoTheirRangesWithBothBoundsIncluded()
		{
			var recorder = new RecordingPlugin();
			AnalyticsManager.Initialize(new IAnalyticsPlugin[] { recorder });

			// Diamonds owned 100 gives "0-100" and ever collected 501 gives "501+". Stars 21 gives
			// "21-40" and amethysts 101 gives "101+", so each range includes both of its bounds.
			// The mines and spent-diamonds counts are sent as plain numbers.
			AnalyticsManager.LogEventWithParameters(new FinishedLevel(new LevelIdentification(0, 1, 4), 100, 501, 21, 101, 3, 4, 5, 6, 7, 8));

			Dictionary<string, string> parameters = recorder.Events.Single().Value;
			Assert.Equal("0-100", parameters["TotalDiamondsCurrentlyOwned"]);
			Assert.Equal("501+", parameters["TotalDiamondsEverCollected"]);
			Assert.Equal("21-40", parameters["CurrentStars"]);
			Assert.Equal("101+", parameters["CurrentAmethysts"]);
			Assert.Equal("3", parameters["TotalMinesEverTouched"]);
			Assert.Equal("8", parameters["TotalDiamondsEverSpentWithHatsAndCannons"]);
		}

		[Fact]
		public void UpdatesRunInVersionOrderOnlyAfterTheSavedVersionUpToTheBundlesAndOnlyForANewerBundle()
		{
			var runs = new List<float>();
			// The saved version is 1 and the bundle's is 2, and updates are added out of order.
			// Only 1.5 and 2 lie above 1 and up to 2, so they run in that order; then the saved
			// version becomes 2.
			var fetcher = new FixedVersionFetcher { Actual = 1f, Updated = 2f };
			var manager = new UpdateSystemManager<float>(fetcher);
			foreach (float version in new[] { 2.5f, 2f, 1f, 1.5f })
				manager.AddUpdate(version, new CountingUpdate(runs, version));

			manager.RunUpdates();
			Assert.Equal(new[] { 1.5f, 2f }, runs);
			Assert.Equal(2f, fetcher.Actual);

			// The saved version now equals the bundle's, so nothing runs. A saved version of 3,
			// newer than the bundle, runs nothing either, and SetVersion is never called again.
			manager.RunUpdates();
			fetcher.Actual = 3f;
			manager.RunUpdates();
			Assert.Equal(new[] { 1.5f, 2f }, runs);
			Assert.Equal(1, fetcher.Sets);
		}

		[Fact]
		public void AFirstStartRecordsTheDayAndALaterStartReportsTheDaysPassedOncePerDay()
		{
			StartGame();
			Assert.True(SaveManagerAdditions.HasFirstTimeOpenedGameKey());
			Assert.DoesNotContain(FlurryAnalytics.LoggedEvents, e => e.Key.StartsWith("OpenedTheGameAfter_"));

			// Three and a half days back is reported as 3 whole days. Only one such event appears,
			// even after both the restart and the explicit call.
			SaveManagerAdditions.SetFirstTimeOpenedGame(DateTime.Now.AddDays(-3.5).Ticks);
			PersistenceBridge.PersistenceManager.Save();
			StartGame();
			AnalyticsController.TryReportOpenedGameAfterDaysEvent();

			Assert.Equal(new[] { "OpenedTheGameAfter_3_Days" }, FlurryAnalytics.LoggedEvents.Select(e => e.Key).Where(name => name.StartsWith("OpenedTheGameAfter_")));
		}

		[Fact]
		public void WithoutTheNeverButtonTheReviewOffersLaterAndSureAndTheBackKeyPutsItOff()
		{
			StartGame();
			var recorder = new RecordingPlugin();
			AnalyticsManager.Initialize(new IAnalyticsPlugin[] { recorder });
			var level = new LevelIdentification(0, 0, 2);

			// False leaves out the Never button; Escape then acts as Later. The offer is recorded
			// for this level, but the review is not turned off for good.
			new ShowReviewMessage(level, false).Deliver(() => { });
			EngineHost.RunSeconds(1f);
			Assert.Equal(new[] { Button("LATER_TEXT"), Button("SURE_TEXT") }, ShownPopupButtons().Select(button => button.TextMesh.text));

			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.RunSeconds(1f);

			Assert.True(SaveManagerAdditions.OfferedReviewInLevel(level));
			Assert.False(SaveManagerAdditions.ShouldNeverOfferReview());
			Assert.Empty(Application.OpenedUrls);
			Assert.Equal("Later", Parameters(recorder.Events, "OfferedReviewOnLevel_" + level.ToUnderscoreString())["ReviewChoice"]);
		}
	}
}
