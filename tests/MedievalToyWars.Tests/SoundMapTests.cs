/*
 * These end-to-end tests drive the game frame by frame through EngineHost, with simulated taps,
 * drags and key presses. They cover the music and its volume locks and mute, the map's flag and
 * element animations, its queued messages, and its mines, store, settings and gate. They also
 * cover how AnimationPlayer sequences its steps. BootToMap boots as the player does, runs a setup
 * before the map scene is reached, and runs a hook once the map's objects exist but before they
 * start. Buttons are reached by their private field names through TestGame's Tap and GetField, and
 * views are found with FindObjectOfType. Restart flushes the save through the pause message and
 * boots again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Map;
using peldador.MedievalToyWars.Messaging;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Serializables.Actions;
using peldador.NotificationServices;
using peldador.Utils.LayerSystem;
using UnityEngine;
using Xunit;
using GameTimeScheduler = peldador.Utils.GameTimeScheduler;
using LocalizationManager = peldador.Utils.LocalizationManager;
using Object = UnityEngine.Object;
using static MedievalToyWars.Tests.TestGame;

namespace MedievalToyWars.Tests
{
	/// <summary>
	/// Sound and the world map, each test on a game booted by the player with a save of its own.
	/// </summary>
	public class SoundMapTests : IDisposable
	{
		private static readonly LevelIdentification FIRST_LEVEL = new LevelIdentification(0, 0, 0);
		private static readonly LevelIdentification SECOND_LEVEL = new LevelIdentification(0, 0, 1);
		private static readonly MapElementIdentification FIRST_MINE = new MapElementIdentification(0);
		private static readonly MapElementIdentification GATE = new MapElementIdentification(2);

		/// <summary>
		/// xUnit builds a new instance for every test, so every test begins in a new process of its
		/// own.
		/// </summary>
		public SoundMapTests()
		{
			TestGame.NewProcess();
		}

		public void Dispose()
		{
			TestGame.End();
		}

		#region Sound

		[Fact]
		public void MapPlaysItsIntroThenItsLoopAndALevelPlaysTheMusicOfItsChapter()
		{
			BootToMap();
			// The intro is the one clip that plays once; the map loop follows it.
			AudioSource mapMusic = MusicPlaying(Musics.MAP_MUSIC_INTRO);
			Assert.False(mapMusic.loop);

			// The intro ends once its length has played: its loop goes on in the same source.
			EngineHost.RunSeconds(mapMusic.clip.length);
			// The same AudioSource switches clip and starts looping; no second source is created.
			Assert.Same(mapMusic, MusicPlaying(Musics.MAP_MUSIC_LOOP));
			Assert.True(mapMusic.loop);

			WaitForTheMapToSettle();
			Tap(Flag(FIRST_LEVEL).gameObject);
			// Tapping the available first flag loads its level scene. RunUntilScene advances
			// frames until that scene is the loaded one.
			RunUntilScene(LevelNameProcessor.GetSceneNameOfLevel(FIRST_LEVEL));
			EngineHost.RunFrames(2);
			Assert.NotNull(MusicPlaying("bgm-chapter0"));

			// The map music fades out under the new one, then stops.
			EngineHost.RunSeconds(GameConstants.DEFAULT_CROSSFADE_DURATION);
			Assert.False(mapMusic.isPlaying);
			// Compared to 3 decimal places, since the crossfade leaves a float.
			Assert.Equal(GameConstants.DEFAULT_MUSIC_VOLUME, MusicPlaying("bgm-chapter0").volume, 3);
		}

		[Fact]
		public void LowerVolumeLocksLowerTheMusicUntilTheLastOneIsReleased()
		{
			BootToMap();
			// Waits out the fade-in so the intro is at full volume before the locks.
			EngineHost.RunSeconds(GameConstants.DEFAULT_CROSSFADE_DURATION);
			AudioSource music = MusicPlaying(Musics.MAP_MUSIC_INTRO);
			Assert.Equal(GameConstants.DEFAULT_MUSIC_VOLUME, music.volume, 3);

			SoundController.AddLowerVolumeLock();
			SoundController.AddLowerVolumeLock();
			EngineHost.RunSeconds(2);
			// Two locks lower the music once; the count is what matters.
			Assert.Equal(GameConstants.LOWERED_MUSIC_VOLUME, music.volume, 3);

			SoundController.RemoveLowerVolumeLock();
			EngineHost.RunSeconds(2);
			// One lock remains, so the music stays lowered.
			Assert.Equal(GameConstants.LOWERED_MUSIC_VOLUME, music.volume, 3);

			// The volume fades back at its speed: halfway after 0.8 s.
			SoundController.RemoveLowerVolumeLock();
			EngineHost.RunSeconds(0.8f);
			Assert.Equal(0.5f, music.volume, 2);
			EngineHost.RunSeconds(1);
			// One more second brings the volume all the way back.
			Assert.Equal(GameConstants.DEFAULT_MUSIC_VOLUME, music.volume, 3);

			// A release with no lock held leaves nothing to undo.
			SoundController.RemoveLowerVolumeLock();
			SoundController.AddLowerVolumeLock();
			EngineHost.RunSeconds(2);
			// A single lock still lowers the music, so the extra release did not push the lock
			// count below zero.
			Assert.Equal(GameConstants.LOWERED_MUSIC_VOLUME, music.volume, 3);
		}

		[Fact]
		public void MuteFromTheSettingsIsSavedAndSurvivesARestart()
		{
			BootToMap();
			WaitForTheMapToSettle();
			SettingsView settings = OpenSettings();
			MuteButton muteButton = settings.GetComponentInChildren<MuteButton>();

			Tap(muteButton.gameObject);
			Assert.True(SoundController.IsMuted());
			// The mute button shows its off sprite, and every AudioSource in the scene is muted.
			Assert.Equal(GameConstants.BERRANTE_OFF_INDEX, muteButton.GetComponent<tk2dBaseSprite>().spriteId);
			Assert.All(Object.FindObjectsOfType<AudioSource>(), source => Assert.True(source.mute));

			Restart();
			Assert.True(SoundController.IsMuted());
			// The muted setting is read back at boot and applied to the new map music.
			Assert.True(MusicPlaying(Musics.MAP_MUSIC_INTRO).mute);

			// A second tap on the same button unmutes, and that state is saved too.
			Tap(OpenSettings(), "_muteButton");
			Restart();
			Assert.False(SoundController.IsMuted());
		}

		[Fact]
		public void AMuteThatIsNotThePlayersIsNotSavedAndTheSameMusicGoesOn()
		{
			BootToMap();
			AudioSource music = MusicPlaying(Musics.MAP_MUSIC_INTRO);

			// A video mutes the sound for its length only.
			SoundController.Mute(true);
			SoundController.PlayMapMusic();
			// Asking for map music while it is already playing keeps the same source and clip.
			Assert.Same(music, MusicPlaying(Musics.MAP_MUSIC_INTRO));
			Assert.True(music.mute);

			Restart();
			// This mute is not in the save, so the restart comes back unmuted.
			Assert.False(SoundController.IsMuted());
			Assert.False(MusicPlaying(Musics.MAP_MUSIC_INTRO).mute);
		}

		#endregion

		#region Map

		[Fact]
		public void MapShowsTheLevelsPlaysFlagsThenMapElementsThenDeliversMessagesOneByOne()
		{
			var playedFlags = new List<string>();
			BootToMap(beforeMap: () =>
			{
				// Messages queued before the map loads are delivered in the order they were added.
				MapMessageCentral.Instance.Add(new SimpleMessage("KING", "CAMPAIGN_1_UNLOCK"));
				MapMessageCentral.Instance.Add(new SimpleMessage("KING", "CAMPAIGN_1_ADVERTISING"));
			}, mapBuilt: () =>
			{
				foreach (LevelShortcut shortcut in Object.FindObjectsOfType<LevelShortcut>())
				{
					// Subscribed in mapBuilt, before the flags start, so their first animation is
					// recorded too.
					shortcut.OnPlayFlagAnimation += (flag, animation, stars) => playedFlags.Add(flag.Identification + " " + animation);
				}
			});

			// The first run shows the first group: its first level available, the others blocked.
			Assert.Equal(new[] { FIRST_LEVEL + " Blocked" }, playedFlags);
			// The gate's unlock animation is still pending, and the HUD stays hidden while
			// animations play.
			Assert.True(MapElementAnimationSetter.Instance.HasAnimationPending(GATE));
			Assert.Null(Object.FindObjectOfType<GuiMapView>());
			Assert.False(IsShown(Flag(new LevelIdentification(0, 1, 0))));

			EngineHost.RunSeconds(2.1f);
			// After 2.1 s the first flag has gone from blocked to available and the group's other
			// flags have played blocked; the gate's animation is done.
			Assert.Equal(new[] { FIRST_LEVEL + " Blocked", FIRST_LEVEL + " Available", SECOND_LEVEL + " Blocked", new LevelIdentification(0, 0, 2) + " Blocked" }, playedFlags);
			Assert.False(MapElementAnimationSetter.Instance.HasAnimationPending(GATE));
			// The king speaks only after the animations, 0.5 s later.
			Assert.Null(Object.FindObjectOfType<KingChatView>());

			EngineHost.RunSeconds(0.5f);
			Assert.Equal(LocalizationManager.GetText("KING", "CAMPAIGN_1_UNLOCK"), ReadKingChat());
			CloseKingChat();
			Assert.Equal(LocalizationManager.GetText("KING", "CAMPAIGN_1_ADVERTISING"), ReadKingChat());
			// The HUD appears only once the last message is closed.
			Assert.Null(Object.FindObjectOfType<GuiMapView>());
			CloseKingChat();
			Assert.Null(Object.FindObjectOfType<KingChatView>());
			Assert.NotNull(Object.FindObjectOfType<GuiMapView>());

			Assert.True(IsShown(Flag(FIRST_LEVEL)));
			Assert.True(IsShown(Flag(SECOND_LEVEL)));
			Assert.False(IsShown(Flag(new LevelIdentification(0, 1, 0))));
			// The gate still carries its sprite animator, so it remains on the map.
			Assert.True(Object.FindObjectOfType<Gate>().GetComponentInChildren<tk2dSpriteAnimator>() != null);

			// Opened again, the map shows the saved flag at once and plays nothing.
			LevelIdentification farthestLevel = ChaptersDatabaseLevels().Last();
			// The farthest level in chapter order is saved as the flag to focus when the map opens
			// next.
			SaveManager.SetFlagToFocus(farthestLevel);
			LoadingManager.LoadAnotherScene(Scenes.Map.ToString());
			RunUntilScene(Scenes.Map.ToString());
			EngineHost.RunFrames(2);
			Assert.NotNull(Object.FindObjectOfType<GuiMapView>());
			Vector3 focused = Object.FindObjectOfType<MapView>().camera.WorldToScreenPoint(Flag(farthestLevel).transform.position);
			Assert.InRange(focused.x, 0, Screen.width);
			// The camera centres near the focused flag, so its screen position falls within the
			// screen.
			Assert.InRange(focused.y, 0, Screen.height);
		}

		[Fact]
		public void TheMineUnlockAndTheLevelsMessagesReadAsTexts()
		{
			TextWriter console = Console.Out;
			var log = new StringWriter();
			var shown = new List<string>();
			// Console output is captured so the missing-translation log can be searched; finally
			// restores it even when an assertion throws.
			Console.SetOut(log);
			try
			{
				// What finishing these levels leaves for the map: the first mine opened and the
				// levels' messages.
				BootToMap(beforeMap: () =>
				{
					// Sets up what finishing these levels would leave: the first mine unlocked
					// with its animation, and the completion actions of four levels run.
					MapUnlocker.UnlockMapElement(FIRST_MINE, true);
					foreach (LevelIdentification level in new[] { SECOND_LEVEL, new LevelIdentification(0, 1, 1), new LevelIdentification(0, 2, 2), new LevelIdentification(1, 0, 1) })
					{
						foreach (ILevelCompletedAction action in LevelsDatabase.GetLevel(level).OnLevelCompletedActions)
						{
							action.Run(level);
						}
					}
				});
				// Escape shows each text whole, then closes its view.
				for (int i = 0; i < 30 && Object.FindObjectOfType<GuiMapView>() == null; i++)
				{
					EngineHost.PressKey(KeyCode.Escape);
					EngineHost.RunSeconds(1);
					shown.AddRange(Object.FindObjectsOfType<tk2dTextMesh>().Select(text => text.text));
				}
			}
			finally
			{
				Console.SetOut(console);
			}
			Assert.NotNull(Object.FindObjectOfType<GuiMapView>());
			// No message key fell back to the missing-text log.
			Assert.DoesNotContain("No localized text", log.ToString());
			// Chapter 1's demo message names chapter 1.
			Assert.Contains("Our scouts have crossed into The Green Valley! Their first battles are yours to fight for free.", shown);
		}

		[Fact]
		public void TheKingIntroducesTheMapOnTheFirstVisitOnly()
		{
			// firstVisit keeps the introduction unmarked, so the king speaks when the map opens.
			BootToMap(firstVisit: true);
			Assert.Equal(LocalizationManager.GetText("KING", "FIRST_INTRODUCTION"), ReadKingChat());
			// The map waits for the king before it plays anything.
			Assert.True(FlagAnimationSetter.Instance.HasAnyAnimationPending());

			CloseKingChat();
			// Closing the king marks the introduction as shown, and the queued animations then
			// play.
			Assert.True(SaveManagerAdditions.ShowedIntroduction());
			Assert.False(FlagAnimationSetter.Instance.HasAnyAnimationPending());

			LoadingManager.LoadAnotherScene(Scenes.Map.ToString());
			RunUntilScene(Scenes.Map.ToString());
			EngineHost.RunFrames(2);
			// With the introduction marked, the map reopens without the king.
			Assert.Null(Object.FindObjectOfType<KingChatView>());
		}

		[Fact]
		public void TappingAnAvailableFlagLoadsItsLevelAndABlockedOneDoesNothing()
		{
			BootToMap();
			WaitForTheMapToSettle();

			Tap(Flag(SECOND_LEVEL).gameObject);
			// The second flag is blocked, so the Map scene stays loaded.
			EngineHost.RunFrames(2);
			Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);

			Tap(Flag(FIRST_LEVEL).gameObject);
			RunUntilScene(LevelNameProcessor.GetSceneNameOfLevel(FIRST_LEVEL));
			// Loading a level from its flag clears the need to instruct the player about flags.
			Assert.False(SaveManagerAdditions.NeedsToInstructFlag());
		}

		[Fact]
		public void AReadyMineGivesItsDiamondsRestartsItsTimerAndSchedulesItsNotification()
		{
			var notifications = new NotificationsRecorder();
			BootToMap(beforeMap: () =>
			{
				// Set before the map is built, so the mine appears. The recorder set up on the
				// next line takes the mine's notifications.
				SaveManager.SetIsMapElementVisible(FIRST_MINE, true);
				NotificationsCentral.Initialize(notifications);
			});
			WaitForTheMapToSettle();
			Mine mine = Object.FindObjectsOfType<Mine>().Single(candidate => candidate.Identification.Equals(FIRST_MINE));
			CurrencyGenerator generator = mine.GetComponent<CurrencyGenerator>();
			// The first visit finds the mine ready.
			Assert.True(generator.CanProduceCurrency);
			float diamonds = CurrencyManager.Instance.GetValue(DIAMONDS);

			Tap(mine.gameObject);
			// One tap adds AmountToGenerate diamonds and the mine stops being ready.
			Assert.Equal(diamonds + generator.AmountToGenerate, CurrencyManager.Instance.GetValue(DIAMONDS));
			Assert.False(generator.CanProduceCurrency);
			// The balloon now shows the time left as hh:mm:ss.
			Assert.Matches(@"^\d\d:\d\d:\d\d$", mine.GetComponentInChildren<MineBalloon>().GetComponentInChildren<tk2dTextMesh>().text);
			Assert.Equal(1, notifications.AskedPermissions);
			LocalNotificationPayload notification = Assert.Single(notifications.Scheduled);
			Assert.Equal(LocalizationManager.GetText("KING", "MINE_LOCAL_NOTIFICATION_ANDROID"), notification.alertBody);
			// The fire date lies at most a minute short of MinutesToGenerate from now. For 60
			// minutes, it is between 59 and 60 minutes away.
			Assert.InRange((notification.fireDate - DateTime.Now).TotalMinutes, generator.MinutesToGenerate - 1, generator.MinutesToGenerate);

			// Not ready again: a tap gives nothing and schedules nothing.
			EngineHost.RunSeconds(3);
			Tap(mine.gameObject);
			EngineHost.RunSeconds(3);
			Assert.Equal(diamonds + generator.AmountToGenerate, CurrencyManager.Instance.GetValue(DIAMONDS));
			Assert.Single(notifications.Scheduled);
		}

		[Fact]
		public void AFlagTappedJustAfterAMineIsCollectedLoadsItsLevel()
		{
			BootToMap(beforeMap: () => SaveManager.SetIsMapElementVisible(FIRST_MINE, true));
			WaitForTheMapToSettle();
			Tap(Object.FindObjectsOfType<Mine>().Single(candidate => candidate.Identification.Equals(FIRST_MINE)).gameObject);

			// The "+N" over the mine still rises and fades when the map is gone.
			EngineHost.RunSeconds(0.1f);
			Tap(Flag(FIRST_LEVEL).gameObject);
			RunUntilScene(LevelNameProcessor.GetSceneNameOfLevel(FIRST_LEVEL));
			// Nothing is asserted here. The test fails only if something throws while the label's
			// animation runs on after the level loads.
			EngineHost.RunSeconds(2);
		}

		[Fact]
		public void SettingsRestorePurchasesWhichOpensTheGateOfTheBoughtChapter()
		{
			// Online, so the restore can reach the purchase service.
			SetOnline(true);
			BootToMap();
			WaitForTheMapToSettle();
			Assert.False(SaveManager.IsGroupConstraintFree(new LevelIdentification(1, 1, 0)));
			// Campaign01 is marked as owned, so the restore finds it.
			Unibiller.Own("Campaign01");

			SettingsView settings = OpenSettings();
			Tap(settings, "_restorePurchasesButton");
			EngineHost.RunFrames(2);
			PopupView popup = Object.FindObjectOfType<PopupView>();
			Assert.Equal(Text("PURCHASE_SUCCESSFULLY_RESTORED"), popup.Text);
			Tap(popup, "_closeButton");
			// Escape closes the settings; the 3 s let the changes play on the map.
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.RunSeconds(3);

			// Closing the settings plays what the restore changed: the gate opens.
			Assert.True(SaveManager.IsGroupConstraintFree(new LevelIdentification(1, 1, 0)));
			Assert.False(SaveManager.IsMapElementVisible(GATE));
			// The restored chapter frees group (1,1), hides the gate and opens level (1,1,0).
			Assert.Equal(LevelStates.Available, SaveManager.GetLevelState(new LevelIdentification(1, 1, 0)).LevelState);
			Tap(Object.FindObjectOfType<ChapterUnlockView>(), "_closeButton");
			EngineHost.RunSeconds(1);
			Assert.Null(Object.FindObjectOfType<ChapterUnlockView>());
		}

		[Fact]
		public void EscapeOnTheMapAsksToQuitAndTheCheatButtonAddsDiamonds()
		{
			BootToMap();
			WaitForTheMapToSettle();
			GuiMapView gui = Object.FindObjectOfType<GuiMapView>();
			float diamonds = CurrencyManager.Instance.GetValue(DIAMONDS);

			Press(gui, "_cheatButton");
			// The cheat button adds exactly 1000 diamonds.
			Assert.Equal(diamonds + 1000, CurrencyManager.Instance.GetValue(DIAMONDS));

			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Frame();
			PopupView popup = Object.FindObjectOfType<PopupView>();
			Assert.Equal(Text("EXIT_CONFIRMATION_MESSAGE"), popup.Text);
			// The confirmation alone does not quit.
			Assert.False(Application.QuitRequested);

			// The popup's second button, at index 1, confirms the quit.
			TapPopupButton(popup, 1);
			Assert.True(Application.QuitRequested);
		}

		[Fact]
		public void TheSettingsOpenTheCreditsWhichWriteTheLocalizedLanguageNamesAndCloseOnEscape()
		{
			BootToMap();
			WaitForTheMapToSettle();
			SettingsView settings = OpenSettings();
			Tap(settings, "_creditsButton");
			EngineHost.RunSeconds(0.5f);
			CreditsView credits = TopLayer<CreditsView>();
			// The credits build each language line from localized names.
			Assert.Equal("French: Anne Fontaine - Spanish: Pablo Rivera", GetField<tk2dTextMesh>(credits, "_languageLine1").text);
			Assert.Equal("German: Jonas Becker - Italian: Luca Ferri", GetField<tk2dTextMesh>(credits, "_languageLine2").text);

			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.RunSeconds(1);
			Assert.Null(Object.FindObjectOfType<CreditsView>());
			// Escape closes only the credits, and the settings become the top layer again.
			Assert.Same(settings.gameObject, LayerManager.Instance.GetCurrentTopLayer());
		}

		[Fact]
		public void ATapBesideAButtonRunsNothingAndAViewOnTopKeepsItsTouchesFromTheMap()
		{
			BootToMap();
			WaitForTheMapToSettle();
			GuiMapView gui = Object.FindObjectOfType<GuiMapView>();
			GameObject storeButton = GetField<GameObject>(gui, "_storeButton");
			// A tap 1.2 world units left of the store button hits nothing: no view opens.
			Tap(gui.camera.WorldToScreenPoint(storeButton.transform.position + Vector3.left * 1.2f));
			EngineHost.RunSeconds(1);
			Assert.Same(gui.gameObject, LayerManager.Instance.GetCurrentTopLayer());

			SettingsView settings = OpenSettings();
			GameObject muteButton = GetField<MuteButton>(settings, "_muteButton").gameObject;
			// The same kind of miss below the mute button does not mute.
			Tap(settings.camera.WorldToScreenPoint(muteButton.transform.position + Vector3.down * 1.2f));
			Assert.False(SoundController.IsMuted());
			Assert.Same(settings.gameObject, LayerManager.Instance.GetCurrentTopLayer());
			// An available flag under the settings.
			Tap(Flag(FIRST_LEVEL).gameObject);
			EngineHost.RunFrames(2);
			Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);

			// The settings button, pressed inside the settings view, closes it again.
			Tap(settings, "_settingsButton");
			Assert.Same(gui.gameObject, LayerManager.Instance.GetCurrentTopLayer());
		}

		[Fact]
		public void TheStoreOpensFromTheMapsCartAndPlusShowsTheBalanceSwitchesTabsAndClosesByFinger()
		{
			BootToMap();
			WaitForTheMapToSettle();
			SetDiamonds(1000);
			GuiMapView gui = Object.FindObjectOfType<GuiMapView>();
			// The HUD counter shows the balance set just before.
			Assert.Equal("1000", GetField<tk2dTextMesh>(gui.DiamondsCurrencyCounter, "_quantityCounter").text);

			Tap(gui, "_storeButton");
			EngineHost.RunSeconds(1);
			StoreView store = TopLayer<StoreView>();
			Assert.Equal("1000", GetField<tk2dTextMesh>(store.GetComponentInChildren<CurrencyCounter>(), "_quantityCounter").text);
			// The store opens on the chapters tab, and switching tabs shows one area at a time.
			Assert.True(GetField<ScrollingArea>(store, "_chaptersArea").gameObject.activeSelf);
			Tap(store, "_hatsTabButton");
			Assert.True(GetField<ScrollingArea>(store, "_hatsArea").gameObject.activeSelf);
			Assert.False(GetField<ScrollingArea>(store, "_chaptersArea").gameObject.activeSelf);
			Tap(store, "_closeButton");
			EngineHost.RunSeconds(1);
			Assert.Same(gui.gameObject, LayerManager.Instance.GetCurrentTopLayer());

			Tap(gui, "_moreDiamondsButton");
			EngineHost.RunSeconds(1);
			// The plus button opens the store straight on the gems tab.
			Assert.True(GetField<ScrollingArea>(TopLayer<StoreView>(), "_gemsArea").gameObject.activeSelf);
		}

		[Fact]
		public void TheGatesOfferKeepsTheGateFromTapsAndSellsTheChapterForGemsByFinger()
		{
			BootToMap();
			WaitForTheMapToSettle();
			// The balance equals the chapter's diamond price, just enough to buy it.
			SetDiamonds("Campaign01".GetPriceInDiamonds().Amount);
			// The gate is right of the screen: the map is dragged left to it, held still, let go.
			EngineHost.Touch(new Vector3(800f, 300f, 0f), TouchPhase.Began);
			EngineHost.Frame();
			foreach (TouchPhase phase in new[] { TouchPhase.Moved, TouchPhase.Moved, TouchPhase.Ended })
			{
				EngineHost.Touch(new Vector3(500f, 300f, 0f), phase);
				EngineHost.Frame();
			}
			Gate gate = Object.FindObjectOfType<Gate>();
			Tap(gate.gameObject);
			EngineHost.RunSeconds(1);
			ChapterAdvertisingView offer = TopLayer<ChapterAdvertisingView>();

			Tap(gate.gameObject);
			EngineHost.RunSeconds(1);
			// While the offer is up, a second tap on the gate opens no second offer.
			Assert.Single(Object.FindObjectsOfType<ChapterAdvertisingView>());

			Tap(offer.GetComponentInChildren<ChapterCard>(), "_buyWithGemsButton");
			// The second popup button confirms the purchase in gems.
			TapPopupButton(TopLayer<PopupView>(), 1);
			EngineHost.RunSeconds(1);
			// The bought chapter frees group (1,1), and the offer closes.
			Assert.True(SaveManager.IsGroupConstraintFree(new LevelIdentification(1, 1, 0)));
			Assert.Null(Object.FindObjectOfType<ChapterAdvertisingView>());
		}

		[Fact]
		public void AMineUnlockAndTheMessagesWithAnImageAndOfAChapterCompletedCloseByTheirButtons()
		{
			BootToMap(beforeMap: () =>
			{
				MapElementAnimationSetter.Instance.AddPendingAnimation(FIRST_MINE);
				MapMessageCentral.Instance.Add(new MessageWithImage("KING", "CAMPAIGN_1_UNLOCK", "KING", "CAMPAIGN_1_ADVERTISING", 0));
				MapMessageCentral.Instance.Add(new CongratulateEndGameMessage(FIRST_LEVEL, false));
			});
			foreach (Type viewType in new[] { typeof(MineUnlockView), typeof(KingChatWithImageView), typeof(ChapterCompletedView) })
			{
				// Each view is awaited for up to 600 frames, in the order mine unlock, image
				// message, chapter completed. If a view never appears, the following Tap gets
				// null.
				for (int i = 0; i < 600 && Object.FindObjectOfType(viewType) == null; i++)
				{
					EngineHost.Frame();
				}
				Tap((Component)Object.FindObjectOfType(viewType), "_closeButton");
				EngineHost.RunSeconds(1);
				Assert.Null(Object.FindObjectOfType(viewType));
			}
			WaitForTheMapToSettle();
		}

		#endregion

		#region Rules

		[Fact]
		public void FinishingALevelQueuesItsStarsAndTheMapPlaysThemWithTheSavedCount()
		{
			var played = new List<string>();
			// The finish is queued before the map loads, so the map plays it when it opens.
			BootToMap(beforeMap: () => MapUnlocker.FinishLevel(FIRST_LEVEL, NumberOfStars.Two),
			          mapBuilt: () => Flag(FIRST_LEVEL).OnPlayFlagAnimation += (flag, animation, stars) => played.Add(animation + " " + stars));
			EngineHost.RunSeconds(3);
			// The first finish replaces the unlock animations by the stars' appearance.
			Assert.Equal(new[] { "StarAppearance Two" }, played);

			// A better replay upgrades; a worse one changes nothing.
			MapUnlocker.FinishLevel(FIRST_LEVEL, NumberOfStars.One);
			// A one-star replay after two stars queues nothing for the flag.
			Assert.False(FlagAnimationSetter.Instance.HasAnyAnimationPending(FIRST_LEVEL));
			MapUnlocker.FinishLevel(FIRST_LEVEL, NumberOfStars.Three);
			Assert.True(FlagAnimationSetter.Instance.HasAnimationPending(FIRST_LEVEL, FlagAnimationType.StarUpgrade));
			// Playing the pending animations directly sends the upgrade with the new star count,
			// and the queue empties.
			Object.FindObjectOfType<MapView>().PlayAnimations(new[] { FIRST_LEVEL });
			Assert.Equal("StarUpgrade Three", played.Last());
			Assert.False(FlagAnimationSetter.Instance.HasAnyAnimationPending());
		}

		[Fact]
		public void AnInterruptedAnimationPlayerFinishesOnceAndIgnoresALateHandBack()
		{
			// The player's waits go through GameTimeScheduler, set up here because the player is
			// built directly.
			GameTimeScheduler.Initialize();
			var first = new HandingBackAction();
			var second = new HandingBackAction();
			var player = new AnimationPlayer(new Queue<BasePlayActionContainer>(new BasePlayActionContainer[] { first, second }));
			var finishes = 0;
			player.OnFinish += finishedPlayer => finishes++;

			player.Play();
			Assert.Equal(1, first.Runs);
			// The first step runs with one more step left behind it.
			Assert.Equal(1, first.Remaining);

			// An interrupt finishes the player once. The first step's late hand-back does not
			// start the second step, and the second interrupt does not finish the player again.
			player.Interrupt();
			first.HandBack();
			player.Interrupt();
			Assert.Equal(0, second.Runs);
			Assert.Equal(1, finishes);
		}

		[Fact]
		public void AnAnimationPlayerWaitsThePlayTimeOfAStepThatDoesNotHandBack()
		{
			GameTimeScheduler.Initialize();
			// Run returns false, so the player waits this step's 0.5 s before running the next
			// one.
			var timed = new HandingBackAction { HandsBack = false, Seconds = 0.5f };
			var last = new HandingBackAction();
			var player = new AnimationPlayer(new Queue<BasePlayActionContainer>(new BasePlayActionContainer[] { timed, last }));
			var finishes = 0;
			player.OnFinish += finishedPlayer => finishes++;

			player.Play();
			EngineHost.RunSeconds(0.4f);
			Assert.Equal(0, last.Runs);
			// At 0.4 s the last step has not run; at 0.6 s it has.
			EngineHost.RunSeconds(0.2f);
			Assert.Equal(1, last.Runs);
			// The last step hands back itself, so the player is not finished until it does.
			Assert.Equal(0, finishes);

			last.HandBack();
			last.HandBack();
			// A second hand-back does not finish the player again.
			Assert.Equal(1, finishes);
		}

		#endregion

		#region Helpers

		private sealed class NotificationsRecorder : INotificationsService
		{
			/// <summary>
			/// Counts permission requests and keeps each scheduled payload. Cancel and clear do
			/// nothing, so the list only grows.
			/// </summary>
			public int AskedPermissions;
			public readonly List<LocalNotificationPayload> Scheduled = new List<LocalNotificationPayload>();

			public void AskForPermissions()
			{
				AskedPermissions++;
			}

			public void ScheduleLocalNotification(LocalNotificationPayload localNotification)
			{
				Scheduled.Add(localNotification);
			}

			public void CancelLocalNotification(LocalNotificationPayload localNotification)
			{
			}

			public void ClearLocalNotifications()
			{
			}

			public LocalNotificationPayload[] ScheduledLocalNotifications
			{
				get { return Scheduled.ToArray(); }
			}
		}

		/// <summary>
		/// A step that hands back control itself, or lets the player wait its seconds.
		/// </summary>
		private sealed class HandingBackAction : BasePlayActionContainer
		{
			/// <summary>
			/// Returned from Run: true means the step calls the stored callback itself; false means
			/// the player waits SecondsToPlayNextAnimation.
			/// </summary>
			public bool HandsBack = true;
			public float Seconds;
			public int Runs;
			/// <summary>
			/// Stays -1 until the step first runs.
			/// </summary>
			public int Remaining = -1;
			private Action mDropHangUpAction;

			public override float SecondsToPlayNextAnimation
			{
				get { return Seconds; }
			}

			public override bool Run(Action dropHangUpAction, int remainingNumberOfActions)
			{
				Runs++;
				Remaining = remainingNumberOfActions;
				mDropHangUpAction = dropHangUpAction;
				return HandsBack;
			}

			public void HandBack()
			{
				// Calls the callback from the latest Run, so it must follow a Run.
				mDropHangUpAction();
			}
		}

		/// <summary>
		/// Boots as the player does and runs until the map has started; the king's introduction is
		/// taken as seen unless it is the first visit. mapBuilt runs once the map's objects are
		/// there, before they start.
		/// </summary>
		private static void BootToMap(bool firstVisit = false, Action beforeMap = null, Action mapBuilt = null)
		{
			Boot();
			// The introduction flag and beforeMap both act after Boot but before the map scene is
			// reached, so the map reads them as it starts.
			if (!firstVisit)
			{
				SaveManagerAdditions.SetShowedIntroduction(true);
			}
			if (beforeMap != null)
			{
				beforeMap();
			}
			RunUntilScene(Scenes.Map.ToString());
			if (mapBuilt != null)
			{
				mapBuilt();
			}
			// Two frames let the map's objects start after mapBuilt has run.
			EngineHost.RunFrames(2);
		}

		/// <summary>
		/// Saves as the application does when it pauses, then starts it again on the same save.
		/// </summary>
		private static void Restart()
		{
			EngineHost.Broadcast("OnApplicationPause", true);
			BootToMap();
		}

		/// <summary>
		/// Runs until the unlock animations and messages are over and the map's HUD is up.
		/// </summary>
		private static void WaitForTheMapToSettle()
		{
			// Up to 600 frames, then an assertion so that a HUD that never appears fails clearly.
			for (int i = 0; i < 600 && Object.FindObjectOfType<GuiMapView>() == null; i++)
			{
				EngineHost.Frame();
			}
			Assert.NotNull(Object.FindObjectOfType<GuiMapView>());
		}

		private static IEnumerable<LevelIdentification> ChaptersDatabaseLevels()
		{
			// Levels in chapter order, so Last() is the farthest level.
			return peldador.NewToyWars.Databases.ChaptersDatabase.GetAllChapters().SelectMany(chapter => chapter.GetAllLevels());
		}

		private static bool IsShown(LevelShortcut flag)
		{
			// The first sprite animator, inactive ones included; whether its object is active
			// tells whether the flag is shown.
			return flag.GetComponentsInChildren<tk2dSpriteAnimator>(true)[0].gameObject.activeSelf;
		}

		private static AudioSource MusicPlaying(string clipName)
		{
			// The one playing source with that clip, or null; two such sources would throw.
			return Object.FindObjectsOfType<AudioSource>().SingleOrDefault(source => source.isPlaying && source.clip != null && source.clip.name == clipName);
		}

		private static SettingsView OpenSettings()
		{
			Tap(Object.FindObjectOfType<GuiMapView>(), "_settingsButton");
			// Half a second lets the settings view appear before it is looked up.
			EngineHost.RunSeconds(0.5f);
			return Object.FindObjectOfType<SettingsView>();
		}

		/// <summary>
		/// Once the king speaks, escape shows his whole text at once.
		/// </summary>
		private static string ReadKingChat()
		{
			EngineHost.RunSeconds(0.5f);
			KingChat kingChat = Object.FindObjectOfType<KingChatView>().GetComponentInChildren<KingChat>();
			// If the king is still typing, escape completes the text at once.
			if (kingChat.IsTyping)
			{
				EngineHost.PressKey(KeyCode.Escape);
				EngineHost.Frame();
			}
			return kingChat.GetComponentInChildren<tk2dTextMesh>().text;
		}

		/// <summary>
		/// A tap on his OK once the king has said everything closes him.
		/// </summary>
		private static void CloseKingChat()
		{
			Tap(Object.FindObjectOfType<KingChatView>().GetComponentInChildren<KingChat>(), "_okButton");
			EngineHost.RunSeconds(1);
		}

		#endregion
	}
}
