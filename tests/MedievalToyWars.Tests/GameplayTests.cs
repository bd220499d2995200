using System;
using System.Collections.Generic;
using System.Linq;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Effects;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Levels;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.MedievalToyWars.Levels.Elements.Ammunitions;
using peldador.MedievalToyWars.Levels.TrajectoryDrawers;
using peldador.MedievalToyWars.TutorialSystem;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Elements.Pieces;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Levels.TrajectoryDelimiters;
using peldador.TextureLoader;
using peldador.Utils.Pause;
using static MedievalToyWars.Tests.TestGame;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace MedievalToyWars.Tests
{
	/// <summary>
	/// A level played as the player plays it: the game is booted, then a level's scene is loaded
	/// (the level root with its gameplay view, camera and controller, the cannon, an allied
	/// balloon, a villager, two golems, one behind a wall, and a gnome) and driven through touches
	/// and buttons.
	/// </summary>
	public class GameplayTests : IDisposable
	{
		/// <summary>
		/// Rock, Rock, Bomb, and no start action.
		/// </summary>
		private static readonly LevelIdentification PLAIN_LEVEL = new LevelIdentification(0, 0, 2);

		/// <summary>
		/// Rock three times, and the Rock tutorial at start.
		/// </summary>
		private static readonly LevelIdentification TUTORIAL_LEVEL = new LevelIdentification(0, 0, 0);

		/// <summary>
		/// Where a finger, dragged and released, lands the shot: on the villager, on the wall between
		/// the golems (its blast reaches both), on the gnome, on the balloon nearly straight above the
		/// cannon, and high on the right edge of the level, away from everyone.
		/// </summary>
		private static readonly Vector2 AT_THE_VILLAGER = new Vector2(0f, 250f);
		private static readonly Vector2 AT_THE_WALL = new Vector2(110f, 250f);
		private static readonly Vector2 AT_THE_GNOME = new Vector2(180f, 250f);
		private static readonly Vector2 AT_THE_BALLOON = new Vector2(-150f, 450f);
		private static readonly Vector2 AWAY = new Vector2(600f, 500f);

		/// <summary>
		/// The bottom of the screen under the turret: even with the offset that the gameplay view
		/// adds to a touch, the aimed point stays below the turret.
		/// </summary>
		private static readonly Vector2 BELOW_THE_TURRET = new Vector2(176f, 5f);

		/// <summary>
		/// The starting colour of the weakest shots' line.
		/// </summary>
		private static readonly Color ORANGE = new Color(1f, 0.7529f, 0.0157f, 1f);

		public GameplayTests()
		{
			TestGame.Start();
		}

		public void Dispose()
		{
			TestGame.End();
		}

		#region Jobs

		[Fact]
		public void ATouchAboveTheTurretFiresTheQueuedShotWhoseBlastsCrackKillAndBreakTillEveryEnemyDiesForThreeStars()
		{
			PlayFromTheMap(TUTORIAL_LEVEL);
			HudGameplayView hud = Object.FindObjectOfType<HudGameplayView>();
			Assert.Equal(3, hud.GetComponentsInChildren<DemoAmmunition>().Length);
			Golem[] golems = Object.FindObjectsOfType<Golem>();
			Assert.Equal(2, golems.Length);
			MutablePiece wall = Object.FindObjectOfType<MutablePiece>();

			Aim(BELOW_THE_TURRET);
			LineRenderer line = Object.FindObjectOfType<TexturedLineRendererTrajectoryDrawer>().GetComponent<LineRenderer>();
			Assert.Empty(line.Positions);
			Release(BELOW_THE_TURRET);
			Assert.Null(FlyingShell());

			Aim(AT_THE_WALL);
			Assert.Equal(21, line.Positions.Count);
			Assert.Equal(8.45f, line.Positions.Last().z);
			Release(AT_THE_WALL);
			Ammunition shot = FlyingShell();
			Assert.IsType<RockAmmunition>(shot);
			Assert.Empty(line.Positions);
			Assert.Equal(2, hud.GetComponentsInChildren<DemoAmmunition>().Length);

			EngineHost.RunSeconds(1f);
			// The first blast only cracks the golems: their rocks break off, and the wall cracks.
			Assert.False(shot.gameObject.activeInHierarchy);
			Assert.Contains(Object.FindObjectsOfType<ExplosionEffect>(), explosion => explosion.ExplosionType == ExplosionTypes.WeakExplosion);
			Assert.All(golems, golem => Assert.Equal(CharacterState.Alive, golem.CurrentCharacterState));
			Assert.Equal(1, wall.GetComponent<tk2dBaseSprite>().spriteId);
			Assert.All(Object.FindObjectsOfType<GolemRock>(), rock => Assert.False(rock.rigidbody.isKinematic));

			FireAt(AT_THE_WALL);
			EngineHost.RunSeconds(2f);
			Assert.All(golems, golem => Assert.Equal(CharacterState.Dead, golem.CurrentCharacterState));
			Assert.Equal(CharacterState.Alive, Object.FindObjectOfType<Villager>().CurrentCharacterState);
			LevelEndedView levelEnded = TopLayer<LevelEndedView>();
			Assert.True(levelEnded.HasWon);
			Assert.Equal(3f, CurrencyManager.Instance.GetValue(TypeOfCurrencies.Stars.ToString()));
			foreach (string star in new[] { "_leftStar", "_middleStar", "_rightStar" })
			{
				Assert.True(GetField<Component>(levelEnded, star).gameObject.activeSelf);
			}
			foreach (string button in new[] { "_retryButton", "_mapButton", "_nextLevelButton" })
			{
				Assert.True(GetField<GameObject>(levelEnded, button).activeInHierarchy);
			}
			Assert.Equal(GameGUISpritesIndexes.MAP, GetField<tk2dBaseSprite>(levelEnded, "_mapSprite").spriteId);
			Assert.Null(Object.FindObjectOfType<HudGameplayView>());

			Tap(levelEnded, "_nextLevelButton");
			EngineHost.RunFrames(3);
			Assert.Equal(LevelNameProcessor.GetSceneNameOfLevel(new LevelIdentification(0, 0, 1)), Application.loadedLevelName);
		}

		[Fact]
		public void ShootingTheAlliedBalloonDownAndThenEveryEnemyWinsWithOneStar()
		{
			PlayFromTheMap(TUTORIAL_LEVEL);

			FireAt(AT_THE_BALLOON);
			EngineHost.RunSeconds(2f);
			// The first blast makes it fall, and the floor kills it.
			Assert.Null(Object.FindObjectOfType<AlliedBalloon>());
			Assert.Null(TopLayerOrNull<LevelEndedView>());
			KillTheGolems();

			// One ally of two left: one star.
			LevelEndedView levelEnded = TopLayer<LevelEndedView>();
			Assert.True(levelEnded.HasWon);
			Assert.Equal(1f, CurrencyManager.Instance.GetValue(TypeOfCurrencies.Stars.ToString()));
			Assert.True(GetField<Component>(levelEnded, "_middleStar").gameObject.activeSelf);
			Assert.False(GetField<Component>(levelEnded, "_leftStar").gameObject.activeSelf);
		}

		[Fact]
		public void ALevelThatOpensANewGroupHidesNextAndCallsToTheMap()
		{
			LoadLevel(PLAIN_LEVEL);

			KillTheGolems();

			LevelEndedView levelEnded = TopLayer<LevelEndedView>();
			Assert.True(levelEnded.HasWon);
			Assert.False(GetField<GameObject>(levelEnded, "_nextLevelButton").activeSelf);
			Assert.Equal(GameGUISpritesIndexes.MAP_HEALING, GetField<tk2dBaseSprite>(levelEnded, "_mapSprite").spriteId);

			Tap(levelEnded, "_mapButton");
			EngineHost.RunFrames(3);
			Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);
		}

		[Fact]
		public void PauseFromTheHudFreezesTheShotAndPlayResumesItWhileRetryAndMapLoadTheirScenes()
		{
			LoadLevel(PLAIN_LEVEL);
			BallisticLevelController firstController = Object.FindObjectOfType<BallisticLevelController>();
			FireAt(AWAY);
			Ammunition shot = FlyingShell();

			Tap(Object.FindObjectOfType<HudGameplayView>(), "_pauseButton");
			PauseView pause = TopLayer<PauseView>();
			Vector3 frozenPosition = shot.transform.position;
			EngineHost.RunSeconds(0.5f);
			Assert.Equal(frozenPosition, shot.transform.position);

			// Play takes the finger: no shot leaves under it.
			Tap(pause, "_playButton");
			EngineHost.RunFrames(5);
			Assert.NotEqual(frozenPosition, shot.transform.position);
			Assert.Single(Object.FindObjectsOfType<Ammunition>(), shell => shell.rigidbody != null);

			Tap(Object.FindObjectOfType<HudGameplayView>(), "_pauseButton");
			Tap(TopLayer<PauseView>(), "_retryButton");
			EngineHost.RunFrames(3);
			Assert.Equal(LevelNameProcessor.GetSceneNameOfLevel(PLAIN_LEVEL), Application.loadedLevelName);
			Assert.True(firstController == null);
			Assert.NotNull(Object.FindObjectOfType<BallisticLevelController>());

			EngineHost.RunFrames(2);
			Tap(Object.FindObjectOfType<HudGameplayView>(), "_pauseButton");
			Tap(TopLayer<PauseView>(), "_mapButton");
			EngineHost.RunFrames(3);
			Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);
		}

		[Fact]
		public void TheShieldAndTheCompleteTrajectoryBoughtFromTheHudTakeTheirPriceAndWork()
		{
			SaveManagerAdditions.SetConsumableAvailable(Consumables.Shield, true);
			SaveManagerAdditions.SetConsumableAvailable(Consumables.CompleteProjectileTrajectory, true);
			LoadLevel(PLAIN_LEVEL);
			Villager villager = Object.FindObjectOfType<Villager>();
			SetDiamonds(25f);
			HudGameplayView hud = Object.FindObjectOfType<HudGameplayView>();

			TapIcon(Consumables.Shield);
			Assert.Equal(15f, CurrencyManager.Instance.GetValue(DIAMONDS));
			Assert.True(villager.GetComponent<Shielded>().IsUsingShield);
			Assert.Equal(VillagerAnimations.VillagerShield.ToString(), villager.GetComponent<Animator>().CurrentState);
			// The shield takes the blast in the villager's place, so the level goes on.
			FireAt(AT_THE_VILLAGER);
			EngineHost.RunSeconds(2f);
			Assert.Equal(CharacterState.Alive, villager.CurrentCharacterState);
			Assert.False(villager.GetComponent<Shielded>().IsUsingShield);
			Assert.Null(TopLayerOrNull<LevelEndedView>());

			TapIcon(Consumables.CompleteProjectileTrajectory);
			Assert.Equal(5f, CurrencyManager.Instance.GetValue(DIAMONDS));
			Assert.IsType<CompleteTrajectoryDelimiter>(Object.FindObjectOfType<AimListener>().TrajectoryDelimiter);
			Aim(AWAY);
			LineRenderer line = Object.FindObjectOfType<TexturedLineRendererTrajectoryDrawer>().GetComponent<LineRenderer>();
			// Up to the aimed point and down again to the height the shot leaves from.
			Assert.Equal(41, line.Positions.Count);
			Assert.Equal(line.Positions[0].y, line.Positions.Last().y, 3);
			Release(AWAY);

			// Each consumable serves once a level.
			CurrencyManager.Instance.AddValue(DIAMONDS, 20f);
			TapIcon(Consumables.Shield);
			Assert.Equal(25f, CurrencyManager.Instance.GetValue(DIAMONDS));
			Assert.All(hud.GetComponentsInChildren<ConsumableIcon>(), icon => Assert.False(icon.CanUse));
		}

		[Fact]
		public void WithTooFewDiamondsTheHudOffersTheStoreAndNothingIsUsed()
		{
			SaveManagerAdditions.SetConsumableAvailable(Consumables.Shield, true);
			LoadLevel(PLAIN_LEVEL);
			SetDiamonds(5f);

			TapIcon(Consumables.Shield);

			TapPopupButton(TopLayer<PopupView>(), 1);
			EngineHost.RunSeconds(1f);
			Assert.Equal(5f, CurrencyManager.Instance.GetValue(DIAMONDS));
			Assert.False(Object.FindObjectOfType<Shielded>().IsUsingShield);
			// The store's close, then the HUD's own store button.
			Tap(TopLayer<StoreView>(), "_closeButton");
			EngineHost.RunSeconds(1f);
			Tap(Object.FindObjectOfType<HudGameplayView>(), "_storeButton");
			EngineHost.RunSeconds(1f);
			TopLayer<StoreView>();
		}

		[Theory]
		[InlineData(0, 0, 0, Tutorials.Rock)]
		[InlineData(0, 1, 1, Tutorials.Crow)]
		[InlineData(1, 0, 0, Tutorials.KillingOrcs)]
		public void TheStartActionOfALevelPlaysItsTutorialOverThePausedLevelAndItsOkResumesIt(int chapter, int group, int index, Tutorials expected)
		{
			LoadLevel(new LevelIdentification(chapter, group, index));
			EngineHost.RunSeconds(4f);

			TutorialView view = TopLayer<TutorialView>();
			TutorialAnimation tutorial = Object.FindObjectOfType<TutorialAnimation>();
			Assert.Equal(expected, tutorial.TutorialToPlay);
			Assert.Null(tutorial.GetComponent<Character>());
			Assert.Equal(expected.ToString(), tutorial.GetComponent<Animator>().CurrentState);
			PausableBehaviour level = Object.FindObjectOfType<BallisticLevelController>().GetComponent<PausableBehaviour>();
			Assert.True(level.IsPaused);
			if (tutorial.GetComponent<HighlightFirstAmmunition>() != null)
			{
				// The copy of the first ammunition stands as far in front of the copy of the
				// selector, at the tutorial's depth, as the HUD's stands in front of the HUD's.
				HudGameplayView hud = Object.FindObjectOfType<HudGameplayView>();
				float hudOffset = GetField<List<DemoAmmunition>>(hud, "mDemoAmmunitions")[0].transform.position.z - GetField<GameObject>(hud, "_ammunitionSelector").transform.position.z;
				DemoAmmunition copy = tutorial.GetComponentInParent<peldador.Utils.LayerSystem.LayerSlice>().GetComponentsInChildren<DemoAmmunition>().Single();
				Assert.Equal(hudOffset, copy.transform.position.z - tutorial.transform.position.z, 3);
			}

			Tap(view.GetComponentInChildren<KingChat>(), "_okButton");
			Assert.Null(TopLayerOrNull<TutorialView>());
			Assert.False(level.IsPaused);
		}

		[Fact]
		public void AfterFiveRetriesTheShieldTutorialGrantsTheShieldAndItsDemoUseShieldsTheAlly()
		{
			SetDiamonds(0f);
			LoadLevel(PLAIN_LEVEL);
			for (int i = 0; i < 5; i++)
			{
				Tap(Object.FindObjectOfType<HudGameplayView>(), "_restartButton");
				EngineHost.RunFrames(3);
			}
			EngineHost.RunSeconds(4f);

			TutorialView view = TopLayer<TutorialView>();
			Assert.Equal(Tutorials.SoldierShield, Object.FindObjectOfType<TutorialAnimation>().TutorialToPlay);
			Assert.True(Icon(Consumables.Shield).activeInHierarchy);
			Tap(view.GetComponentInChildren<KingChat>(), "_okButton");
			Assert.Equal(10f, CurrencyManager.Instance.GetValue(DIAMONDS));

			Tap(view.GetComponentsInChildren<ConsumableIcon>().Single(icon => icon.name == "BuyConsumableDemo").gameObject);
			Assert.True(Object.FindObjectOfType<Villager>().GetComponent<Shielded>().IsUsingShield);
			Assert.Equal(0f, CurrencyManager.Instance.GetValue(DIAMONDS));
			EngineHost.RunFrames(2);
			Assert.Null(TopLayerOrNull<TutorialView>());
			Assert.False(TutorialManager.NeedsToPlayTutorial(Tutorials.SoldierShield));
		}

		[Fact]
		public void AWinThatBringsTheStarsAHatCostsUnlocksItAndItsViewNamesTheHatOnce()
		{
			// The Centurian hat costs 9 stars.
			CurrencyManager.Instance.AddValue(TypeOfCurrencies.Stars.ToString(), 6f);
			PlayFromTheMap(TUTORIAL_LEVEL);
			FireAt(AT_THE_WALL);
			EngineHost.RunSeconds(1f);
			FireAt(AT_THE_WALL);
			EngineHost.RunSeconds(5f);

			SkinUnlockView unlock = TopLayer<SkinUnlockView>();
			Assert.Equal("NEW\nHAT!", GetField<tk2dTextMesh>(unlock, "_unlockedTitle").text);
		}

		[Fact]
		public void AGnomeMayAppearAndItsDiamondBoxPaysItsDiamondsWhenTapped()
		{
			SetDiamonds(0f);
			// The level's gnome draws whether it appears: one chance in ten.
			int seed = 1;
			for (; Object.FindObjectOfType<Gnome>() == null; seed++)
			{
				UnityEngine.Random.seed = seed;
				LoadLevel(PLAIN_LEVEL);
			}
			Gnome gnome = Object.FindObjectOfType<Gnome>();
			Assert.False(gnome.GetComponent<Renderer>().enabled);
			EngineHost.RunSeconds(1f);
			Assert.True(gnome.GetComponent<Renderer>().enabled);

			FireAt(AT_THE_GNOME);
			EngineHost.RunSeconds(2f);
			Assert.Equal(CharacterState.Dead, gnome.CurrentCharacterState);
			tk2dTextMesh hudCounter = GetField<tk2dTextMesh>(Object.FindObjectOfType<HudGameplayView>().DiamondsCurrencyCounter, "_quantityCounter");
			Assert.Equal("0", hudCounter.text);
			Tap(Object.FindObjectOfType<DiamondBox>().gameObject);
			Assert.Equal(30f, CurrencyManager.Instance.GetValue(DIAMONDS));
			Assert.Equal(1, ValuesAccountant.GetTotalGnomesEverKilled());
			// The diamonds fly to the HUD's counter, which counts them in, and the box goes.
			EngineHost.RunSeconds(5f);
			Assert.Equal("30", hudCounter.text);
			Assert.Null(Object.FindObjectOfType<DiamondBox>());

			// A gnome just shown keeps the next one away for its cooldown, whatever the draw.
			UnityEngine.Random.seed = seed - 1;
			LoadLevel(PLAIN_LEVEL);
			Assert.Null(Object.FindObjectOfType<Gnome>());
		}

		#endregion

		#region Rules

		[Fact]
		public void AVillagersDeathLosesAtOnceWithShotsLeftAndRetryingTheLossCountsTheRetry()
		{
			LoadLevel(PLAIN_LEVEL);
			Villager villager = Object.FindObjectOfType<Villager>();
			List<object[]> endings = ListenToTheEnd();

			FireAt(AT_THE_VILLAGER);
			EngineHost.RunSeconds(1f);

			Assert.Equal(new object[] { false, null }, endings.Single());
			Assert.Equal(VillagerAnimations.VillagerDying.ToString(), villager.GetComponent<Animator>().CurrentState);
			EngineHost.RunSeconds(2f);
			LevelEndedView levelEnded = TopLayer<LevelEndedView>();
			Assert.False(levelEnded.HasWon);
			Assert.True(GetField<Component>(levelEnded, "_skull").gameObject.activeSelf);
			Assert.False(GetField<GameObject>(levelEnded, "_nextLevelButton").activeSelf);

			Tap(levelEnded, "_retryButton");
			EngineHost.RunFrames(3);
			Assert.Equal(LevelNameProcessor.GetSceneNameOfLevel(PLAIN_LEVEL), Application.loadedLevelName);
			Assert.Equal(1, RetryCounters.LevelRetryCounter.GetCounter(RetryCounters.LevelCountersAliases.INTERSTITIAL_COUNTER));
		}

		[Fact]
		public void MissingEveryShotLosesAndALastShotThatWinsCostsAStar()
		{
			LoadLevel(PLAIN_LEVEL);
			List<object[]> endings = ListenToTheEnd();

			// Shots that hit nothing explode on the level's boundaries and give the cannon back.
			FireAt(AWAY);
			EngineHost.RunSeconds(2f);
			KillTheGolems();
			Assert.Equal(new object[] { true, NumberOfStars.Two }, endings.Single());

			LoadLevel(PLAIN_LEVEL);
			endings = ListenToTheEnd();
			for (int i = 0; i < 3; i++)
			{
				FireAt(AWAY);
				// Rock, Rock, then Bomb, as the level queues them; the end waits for the last to land.
				Assert.IsType(i < 2 ? typeof(RockAmmunition) : typeof(BombAmmunition), FlyingShell());
				Assert.Empty(endings);
				EngineHost.RunSeconds(2f);
			}
			Assert.Equal(new object[] { false, null }, endings.Single());
			Assert.False(TopLayer<LevelEndedView>().HasWon);
		}

		[Fact]
		public void TheAimLineGoesFromOrangeToRedWithStrengthGreysWhileAShotFliesAndTakesTheNextShotsWidth()
		{
			LoadLevel(PLAIN_LEVEL);
			LineRenderer line = Object.FindObjectOfType<TexturedLineRendererTrajectoryDrawer>().GetComponent<LineRenderer>();

			// The squared launch speed is placed between the weakest (2.5, orange) and the strongest
			// (14, red).
			Aim(new Vector2(0f, 200f));
			float squaredSpeed = Object.FindObjectOfType<Cannon>().LaunchVelocity.sqrMagnitude;
			Assert.InRange(squaredSpeed, 2.5f, 14f);
			AssertNear(Color.Lerp(ORANGE, Color.red, (squaredSpeed - 2.5f) / (14f - 2.5f)), line.StartColor);
			Assert.Equal(0.07f, line.StartWidth);
			Assert.Equal(0.01f, line.EndWidth);
			Texture firstFrame = line.material.mainTexture;
			Assert.Equal(TextureLoaderManager.GetTexture<Texture>("RockAmmunition00"), firstFrame);
			EngineHost.RunSeconds(0.15f);
			Assert.Equal(TextureLoaderManager.GetTexture<Texture>("RockAmmunition01"), line.material.mainTexture);

			Aim(AWAY);
			AssertNear(Color.red, line.StartColor);
			Release(AWAY);

			// While the shot flies another aim is drawn, but unavailable.
			Aim(AWAY);
			Assert.NotEmpty(line.Positions);
			AssertNear(new Color(0f, 0f, 0f, 0.5f), line.StartColor);
			Release(AWAY);
			Assert.Single(Object.FindObjectsOfType<RockAmmunition>(), rock => rock.rigidbody != null);
			EngineHost.RunSeconds(2f);

			FireAt(AWAY);
			EngineHost.RunSeconds(2f);
			// The third shot is a bomb, with a narrower line.
			Aim(AWAY);
			Assert.Equal(0.05f, line.StartWidth);
		}

		[Fact]
		public void AChaptersTexturesStayLoadedInItsLevelsAndAreFreedOnLeavingThem()
		{
			LoadLevel(PLAIN_LEVEL);
			Assert.True(TextureLoaderManager.IsLoaded("SpecificGuiElements_C00"));
			Assert.True(TextureLoaderManager.IsLoaded("FireBombAmmunition04"));
			Assert.NotNull(TextureLoaderManager.GetTexture<tk2dSpriteCollectionData>("SpecificGuiElements_C00"));

			Tap(Object.FindObjectOfType<HudGameplayView>(), "_restartButton");
			EngineHost.RunFrames(3);
			Assert.True(TextureLoaderManager.IsLoaded("SpecificGuiElements_C00"));

			peldador.NewToyWars.Loading.LoadingManager.LoadAnotherScene(Scenes.Map.ToString());
			EngineHost.RunFrames(3);
			Assert.False(TextureLoaderManager.IsLoaded("SpecificGuiElements_C00"));
			Assert.False(TextureLoaderManager.IsLoaded("RockAmmunition00"));
			Assert.Null(TextureLoaderManager.GetTexture<Texture>("RockAmmunition00"));
		}

		#endregion

		#region Loading

		/// <summary>
		/// From the player's start: the map, once it has settled, a tap on the level's flag, and the
		/// level once it has started.
		/// </summary>
		private static void PlayFromTheMap(LevelIdentification level)
		{
			SaveManagerAdditions.SetShowedIntroduction(true);
			TutorialManager.SetNeedsToPlayTutorial(Tutorials.Rock, false);
			RunUntilScene(Scenes.Map.ToString());
			for (int i = 0; i < 600 && Object.FindObjectOfType<GuiMapView>() == null; i++)
			{
				EngineHost.Frame();
			}
			Tap(Flag(level).gameObject);
			RunUntilScene(LevelNameProcessor.GetSceneNameOfLevel(level));
			EngineHost.RunFrames(2);
		}

		/// <summary>
		/// Loads the level's scene and lets it start.
		/// </summary>
		private static void LoadLevel(LevelIdentification level)
		{
			Application.LoadLevel(LevelNameProcessor.GetSceneNameOfLevel(level));
			EngineHost.RunFrames(2);
		}

		#endregion

		#region Playing

		/// <summary>
		/// Touches and drags there, and lets the line be drawn.
		/// </summary>
		private static void Aim(Vector2 touch)
		{
			EngineHost.Touch(touch, TouchPhase.Began);
			EngineHost.Frame();
			EngineHost.Touch(touch, TouchPhase.Moved);
			EngineHost.Frame();
		}

		private static void Release(Vector2 touch)
		{
			EngineHost.Touch(touch, TouchPhase.Ended);
			EngineHost.Frame();
		}

		private static void FireAt(Vector2 touch)
		{
			Aim(touch);
			Release(touch);
		}

		private static GameObject Icon(Consumables consumable)
		{
			return GetField<ConsumablesBar>(Object.FindObjectOfType<HudGameplayView>(), "_consumablesBar").GetConsumableButton(consumable).gameObject;
		}

		private static void TapIcon(Consumables consumable)
		{
			Tap(Icon(consumable));
		}

		private static Ammunition FlyingShell()
		{
			return Object.FindObjectsOfType<Ammunition>().FirstOrDefault(shell => shell.rigidbody != null);
		}

		/// <summary>
		/// A golem takes two blasts to die: two shots on the wall, each reaching both golems.
		/// </summary>
		internal static void KillTheGolems()
		{
			FireAt(AT_THE_WALL);
			EngineHost.RunSeconds(2f);
			FireAt(AT_THE_WALL);
			EngineHost.RunSeconds(2f);
		}

		/// <summary>
		/// Each end of the level, as (won, stars).
		/// </summary>
		private static List<object[]> ListenToTheEnd()
		{
			List<object[]> endings = new List<object[]>();
			Object.FindObjectOfType<BallisticLevelController>().OnEndGame += (won, stars, next) => endings.Add(new object[] { won, stars });
			return endings;
		}

		#endregion
	}
}
