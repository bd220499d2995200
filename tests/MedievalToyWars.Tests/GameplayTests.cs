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
using peldador.MedievalToyWars.Skins;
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
using static MedievalToyWars.Tests.TestGame;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace MedievalToyWars.Tests
{
	/// <summary>
	/// A level played as the player plays it: the game is booted, then a level scene is built as a
	/// level's scene would be (the level root with its gameplay view, camera and controller, a
	/// cannon, the characters) and driven through touches, buttons and blasts.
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

		private static readonly Vector3 CANNON_POSITION = new Vector3(-1.2f, -0.7f, 0f);

		/// <summary>
		/// The aimed point, the top of the shot's parabola.
		/// </summary>
		private static readonly Vector3 TARGET = new Vector3(0.3f, 0.2f, 0f);

		/// <summary>
		/// Where shots aimed up and left never land.
		/// </summary>
		private static readonly Vector3 AWAY = new Vector3(1.5f, -0.8f, 0f);

		/// <summary>
		/// What the gameplay view adds to a touch while the bomb leaves from the turret itself.
		/// </summary>
		private static readonly Vector3 TOUCH_OFFSET = new Vector3(0f, 0.5f, 0f);

		/// <summary>
		/// The starting colour of the weakest shots' line.
		/// </summary>
		private static readonly Color ORANGE = new Color(1f, 0.7529f, 0.0157f, 1f);

		public GameplayTests()
		{
			TestGame.Start();
			// The map's content is another area's; here it is only a scene to go to.
			EngineHost.Scenes[Scenes.Map.ToString()] = () => { };
		}

		public void Dispose()
		{
			TestGame.End();
		}

		#region Jobs

		[Fact]
		public void AimingAndReleasingFiresTheQueuedShotWhichExplodesAndHurtsWhatItReaches()
		{
			Golem golem = null;
			MutablePiece crack = null;
			FlyingPiece rock = null;
			LoadLevel(PLAIN_LEVEL, root =>
			{
				golem = AddCharacter<Golem>(root, "Golem", Factions.Enemy, TARGET);
				crack = AddChild<tk2dBaseSprite>(golem.transform, "Crack").gameObject.AddComponent<MutablePiece>();
				SetField(crack, "_spriteIndex", 7);
				rock = AddChild<FlyingPiece>(golem.transform, "Rock");
			});
			HudGameplayView hud = Object.FindObjectOfType<HudGameplayView>();
			Assert.Equal(3, hud.GetComponentsInChildren<DemoAmmunition>().Length);

			Aim(TARGET);
			LineRenderer line = Object.FindObjectOfType<TexturedLineRendererTrajectoryDrawer>().GetComponent<LineRenderer>();
			Assert.Equal(21, line.Positions.Count);
			AssertNear(new Vector3(TARGET.x, TARGET.y, 8.45f), line.Positions.Last());
			Release(TARGET);

			RockAmmunition shot = Object.FindObjectOfType<RockAmmunition>();
			Assert.NotNull(shot.rigidbody);
			// The top of the parabola 1.5 across and 0.9 up: vy = √(2·9.81·0.9), vx = 1.5·9.81 / vy.
			AssertNear(new Vector3(3.5f, 4.2f, 0f), shot.rigidbody.velocity, 0.05f);
			Assert.Empty(line.Positions);
			Assert.Equal(2, hud.GetComponentsInChildren<DemoAmmunition>().Length);

			EngineHost.RunSeconds(1f);
			// The first blast only cracks the golem.
			Assert.False(shot.gameObject.activeInHierarchy);
			Assert.Contains(Object.FindObjectsOfType<ExplosionEffect>(), explosion => explosion.ExplosionType == ExplosionTypes.WeakExplosion);
			Assert.Equal(CharacterState.Alive, golem.CurrentCharacterState);
			Assert.Equal(7, crack.GetComponent<tk2dBaseSprite>().spriteId);
			Assert.True(rock.rigidbody.isKinematic);

			Aim(TARGET);
			Release(TARGET);
			EngineHost.RunSeconds(0.5f);
			Assert.Equal(CharacterState.Dead, golem.CurrentCharacterState);
			Assert.False(rock.rigidbody.isKinematic);
			Assert.NotEqual(Vector3.zero, rock.rigidbody.velocity);
		}

		[Fact]
		public void KillingEveryEnemyWinsAndTheLevelEndedViewShowsTheStarsWithRetryMapAndNext()
		{
			TutorialManager.SetNeedsToPlayTutorial(Tutorials.Rock, false);
			Golem golem = LoadLevelWithAGolem(TUTORIAL_LEVEL, TARGET);

			Kill(golem);
			EngineHost.RunSeconds(2f);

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

			TapButton(levelEnded, "_nextLevelButton");
			EngineHost.RunFrames(3);
			Assert.Equal(LevelNameProcessor.GetSceneNameOfLevel(new LevelIdentification(0, 0, 1)), Application.loadedLevelName);
		}

		[Fact]
		public void ALevelThatOpensANewGroupHidesNextAndCallsToTheMap()
		{
			Golem golem = LoadLevelWithAGolem(PLAIN_LEVEL, TARGET);

			Kill(golem);
			EngineHost.RunSeconds(2f);

			LevelEndedView levelEnded = TopLayer<LevelEndedView>();
			Assert.True(levelEnded.HasWon);
			Assert.False(GetField<GameObject>(levelEnded, "_nextLevelButton").activeSelf);
			Assert.Equal(GameGUISpritesIndexes.MAP_HEALING, GetField<tk2dBaseSprite>(levelEnded, "_mapSprite").spriteId);

			TapButton(levelEnded, "_mapButton");
			EngineHost.RunFrames(3);
			Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);
		}

		[Fact]
		public void PauseFromTheHudFreezesTheShotAndPlayResumesItWhileRetryAndMapLoadTheirScenes()
		{
			LoadLevelWithAGolem(PLAIN_LEVEL, AWAY);
			BallisticLevelController firstController = Object.FindObjectOfType<BallisticLevelController>();
			FireAt(new Vector3(-0.5f, 0.8f, 0f));
			Ammunition shot = Object.FindObjectOfType<RockAmmunition>();

			TapButton(Object.FindObjectOfType<HudGameplayView>(), "_pauseButton");
			PauseView pause = TopLayer<PauseView>();
			Vector3 frozenPosition = shot.transform.position;
			EngineHost.RunSeconds(0.5f);
			Assert.Equal(frozenPosition, shot.transform.position);

			// Play takes the finger: no shot leaves under it.
			TapButton(pause, "_playButton");
			EngineHost.RunFrames(5);
			Assert.NotEqual(frozenPosition, shot.transform.position);
			Assert.Single(Object.FindObjectsOfType<RockAmmunition>(), rock => rock.rigidbody != null);

			TapButton(Object.FindObjectOfType<HudGameplayView>(), "_pauseButton");
			TapButton(TopLayer<PauseView>(), "_retryButton");
			EngineHost.RunFrames(3);
			Assert.Equal(LevelNameProcessor.GetSceneNameOfLevel(PLAIN_LEVEL), Application.loadedLevelName);
			Assert.True(firstController == null);
			Assert.NotNull(Object.FindObjectOfType<BallisticLevelController>());

			EngineHost.RunFrames(2);
			TapButton(Object.FindObjectOfType<HudGameplayView>(), "_pauseButton");
			TapButton(TopLayer<PauseView>(), "_mapButton");
			EngineHost.RunFrames(3);
			Assert.Equal(Scenes.Map.ToString(), Application.loadedLevelName);
		}

		[Fact]
		public void TheShieldAndTheCompleteTrajectoryBoughtFromTheHudTakeTheirPriceAndWork()
		{
			SaveManagerAdditions.SetConsumableAvailable(Consumables.Shield, true);
			SaveManagerAdditions.SetConsumableAvailable(Consumables.CompleteProjectileTrajectory, true);
			Villager villager = LoadLevelWithAVillager();
			SetDiamonds(25f);
			HudGameplayView hud = Object.FindObjectOfType<HudGameplayView>();

			TapIcon(Consumables.Shield);
			Assert.Equal(15f, CurrencyManager.Instance.GetValue(DIAMONDS));
			Assert.True(villager.GetComponent<Shielded>().IsUsingShield);
			Assert.Equal(VillagerAnimations.VillagerShield.ToString(), villager.GetComponent<Animator>().CurrentState);
			// The shield takes the blast in the villager's place, so the level goes on.
			ExplosionManager.Make(villager.transform.position, 0.1f);
			EngineHost.RunFrames(2);
			Assert.Equal(CharacterState.Alive, villager.CurrentCharacterState);
			Assert.False(villager.GetComponent<Shielded>().IsUsingShield);
			Assert.Null(TopLayerOrNull<LevelEndedView>());

			TapIcon(Consumables.CompleteProjectileTrajectory);
			Assert.Equal(5f, CurrencyManager.Instance.GetValue(DIAMONDS));
			Assert.IsType<CompleteTrajectoryDelimiter>(Object.FindObjectOfType<AimListener>().TrajectoryDelimiter);
			Aim(TARGET);
			LineRenderer line = Object.FindObjectOfType<TexturedLineRendererTrajectoryDrawer>().GetComponent<LineRenderer>();
			// Up to the aimed point and down again to the height the shot leaves from.
			Assert.Equal(41, line.Positions.Count);
			AssertNear(new Vector3(TARGET.x, TARGET.y, 8.45f), line.Positions[20]);
			Assert.Equal(CANNON_POSITION.y, line.Positions.Last().y, 3);
			Release(TARGET);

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
			Villager villager = LoadLevelWithAVillager();
			SetDiamonds(5f);

			TapIcon(Consumables.Shield);

			TopLayer<PopupView>();
			Assert.Equal(5f, CurrencyManager.Instance.GetValue(DIAMONDS));
			Assert.False(villager.GetComponent<Shielded>().IsUsingShield);
		}

		[Theory]
		[InlineData(0, 0, 0, Tutorials.Rock)]
		[InlineData(0, 1, 1, Tutorials.Crow)]
		[InlineData(1, 0, 0, Tutorials.KillingOrcs)]
		public void TheStartActionOfALevelPlaysItsTutorialOverThePausedLevelAndItsOkResumesIt(int chapter, int group, int index, Tutorials expected)
		{
			LoadLevelWithAGolem(new LevelIdentification(chapter, group, index), TARGET);
			EngineHost.RunSeconds(4f);

			TutorialView view = TopLayer<TutorialView>();
			TutorialAnimation tutorial = Object.FindObjectOfType<TutorialAnimation>();
			Assert.Equal(expected, tutorial.TutorialToPlay);
			Assert.Null(tutorial.GetComponent<Character>());
			Assert.Equal(expected.ToString(), tutorial.GetComponent<Animator>().CurrentState);
			PausableBehaviour level = Object.FindObjectOfType<BallisticLevelController>().GetComponent<PausableBehaviour>();
			Assert.True(level.IsPaused);

			TapButton(view.GetComponentInChildren<KingChat>(), "_okButton");
			Assert.Null(TopLayerOrNull<TutorialView>());
			Assert.False(level.IsPaused);
		}

		[Fact]
		public void AfterFiveRetriesTheShieldTutorialGrantsTheShieldAndItsDemoUseShieldsTheAlly()
		{
			SetDiamonds(0f);
			LoadLevelWithAVillager();
			for (int i = 0; i < 5; i++)
			{
				TapButton(Object.FindObjectOfType<HudGameplayView>(), "_restartButton");
				EngineHost.RunFrames(3);
			}
			EngineHost.RunSeconds(4f);

			TutorialView view = TopLayer<TutorialView>();
			Assert.Equal(Tutorials.SoldierShield, Object.FindObjectOfType<TutorialAnimation>().TutorialToPlay);
			Assert.True(GetField<ConsumablesBar>(Object.FindObjectOfType<HudGameplayView>(), "_consumablesBar").GetConsumableButton(Consumables.Shield).gameObject.activeInHierarchy);
			TapButton(view.GetComponentInChildren<KingChat>(), "_okButton");
			Assert.Equal(10f, CurrencyManager.Instance.GetValue(DIAMONDS));

			Tap(view.GetComponentsInChildren<ConsumableIcon>().Single(icon => icon.name == "BuyConsumableDemo").gameObject);
			Assert.True(Object.FindObjectOfType<Villager>().GetComponent<Shielded>().IsUsingShield);
			Assert.Equal(0f, CurrencyManager.Instance.GetValue(DIAMONDS));
			EngineHost.RunFrames(2);
			Assert.Null(TopLayerOrNull<TutorialView>());
			Assert.False(TutorialManager.NeedsToPlayTutorial(Tutorials.SoldierShield));
		}

		[Fact]
		public void AGnomeMayAppearAndItsDiamondBoxPaysItsDiamondsWhenTapped()
		{
			SetDiamonds(0f);
			Gnome gnome = LoadLevelWithALuckyGnome();
			Assert.False(gnome.GetComponent<Renderer>().enabled);
			EngineHost.RunSeconds(1f);
			Assert.True(gnome.GetComponent<Renderer>().enabled);

			ExplosionManager.Make(gnome.transform.position, 0.1f);
			EngineHost.RunSeconds(1f);
			Assert.Equal(CharacterState.Dead, gnome.CurrentCharacterState);
			DiamondBox box = Object.FindObjectOfType<DiamondBox>();
			Press(GameplayView.DynamicLayer, box.gameObject.name);
			Assert.Equal(30f, CurrencyManager.Instance.GetValue(DIAMONDS));
			Assert.Equal(1, ValuesAccountant.GetTotalGnomesEverKilled());

			// A gnome just shown keeps the next one away for its cooldown, whatever the draw.
			Assert.True(LoadLevelWithALuckyGnome() == null);
		}

		#endregion

		#region Rules

		[Theory]
		[InlineData(1, true, NumberOfStars.Two)]
		[InlineData(2, true, NumberOfStars.One)]
		[InlineData(4, false, null)]
		public void EachLostAllyCanCostAStarAndLosingThemAllLoses(int alliesKilled, bool won, NumberOfStars? stars)
		{
			List<Golem> allies = new List<Golem>();
			Golem enemy = null;
			LoadLevel(PLAIN_LEVEL, root =>
			{
				for (int i = 0; i < 4; i++)
				{
					allies.Add(AddCharacter<Golem>(root, "Ally" + i, Factions.Ally, new Vector3(-0.6f + i * 0.5f, -0.8f, 0f)));
				}
				enemy = AddCharacter<Golem>(root, "Enemy", Factions.Enemy, TARGET);
			});
			List<object[]> endings = ListenToTheEnd();

			allies.Take(alliesKilled).ToList().ForEach(Kill);
			EngineHost.RunFrames(2);
			if (won)
			{
				Assert.Empty(endings);
				Kill(enemy);
				EngineHost.RunFrames(2);
			}

			Assert.Equal(new object[] { won, stars }, endings.Single());
		}

		[Fact]
		public void AVillagersDeathLosesAtOnceWithShotsLeftAndRetryingTheLossCountsTheRetry()
		{
			Villager villager = LoadLevelWithAVillager();
			List<object[]> endings = ListenToTheEnd();

			ExplosionManager.Make(villager.transform.position, 0.1f);

			Assert.Equal(new object[] { false, null }, endings.Single());
			Assert.Equal(VillagerAnimations.VillagerDying.ToString(), villager.GetComponent<Animator>().CurrentState);
			EngineHost.RunSeconds(2f);
			LevelEndedView levelEnded = TopLayer<LevelEndedView>();
			Assert.False(levelEnded.HasWon);
			Assert.True(GetField<Component>(levelEnded, "_skull").gameObject.activeSelf);
			Assert.False(GetField<GameObject>(levelEnded, "_nextLevelButton").activeSelf);

			TapButton(levelEnded, "_retryButton");
			EngineHost.RunFrames(3);
			Assert.Equal(LevelNameProcessor.GetSceneNameOfLevel(PLAIN_LEVEL), Application.loadedLevelName);
			Assert.Equal(1, RetryCounters.LevelRetryCounter.GetCounter(RetryCounters.LevelCountersAliases.INTERSTITIAL_COUNTER));
		}

		[Fact]
		public void TheLastShotLosesWithAnEnemyLeftAndCostsAStarWhenItWins()
		{
			Golem golem = LoadLevelWithAGolem(PLAIN_LEVEL, AWAY);
			List<object[]> endings = ListenToTheEnd();

			// Shots that hit nothing explode on the level's boundaries and give the cannon back.
			FireAt(new Vector3(-0.5f, 0.8f, 0f));
			EngineHost.RunSeconds(2f);
			FireAt(new Vector3(-0.5f, 0.8f, 0f));
			EngineHost.RunSeconds(2f);
			Assert.Empty(endings);
			FireAt(new Vector3(-0.5f, 0.8f, 0f));
			// The end waits for the last shot to land.
			Kill(golem);
			EngineHost.RunFrames(2);
			Assert.Empty(endings);
			EngineHost.RunSeconds(2f);
			Assert.Equal(new object[] { true, NumberOfStars.Two }, endings.Single());

			LoadLevelWithAGolem(PLAIN_LEVEL, AWAY);
			endings = ListenToTheEnd();
			for (int i = 0; i < 3; i++)
			{
				FireAt(new Vector3(-0.5f, 0.8f, 0f));
				EngineHost.RunSeconds(2f);
			}
			Assert.Equal(new object[] { false, null }, endings.Single());
		}

		[Fact]
		public void TheAimLineGoesFromOrangeToRedWithStrengthGreysWhileAShotFliesAndTakesTheNextShotsWidth()
		{
			LoadLevelWithAGolem(PLAIN_LEVEL, AWAY);
			LineRenderer line = Object.FindObjectOfType<TexturedLineRendererTrajectoryDrawer>().GetComponent<LineRenderer>();

			// Below the turret nothing is aimed or drawn.
			Aim(new Vector3(0.5f, -0.9f, 0f));
			Assert.Empty(line.Positions);
			Release(new Vector3(0.5f, -0.9f, 0f));
			Assert.Null(Object.FindObjectsOfType<RockAmmunition>().FirstOrDefault(rock => rock.rigidbody != null));

			// 0.25 up and 0.5 across is a squared speed of 2·g·0.25 + g·0.5²/(2·0.25) = 9.81, placed
			// between the weakest (2.5, orange) and the strongest (14, red).
			Aim(CANNON_POSITION + new Vector3(0.5f, 0.25f, 0f));
			AssertNear(Color.Lerp(ORANGE, Color.red, (9.81f - 2.5f) / (14f - 2.5f)), line.StartColor);
			Assert.Equal(0.07f, line.StartWidth);
			Assert.Equal(0.01f, line.EndWidth);
			Texture firstFrame = line.material.mainTexture;
			Assert.Equal(TextureLoaderManager.GetTexture<Texture>("RockAmmunition00"), firstFrame);
			EngineHost.RunSeconds(0.15f);
			Assert.Equal(TextureLoaderManager.GetTexture<Texture>("RockAmmunition01"), line.material.mainTexture);

			Aim(TARGET);
			AssertNear(Color.red, line.StartColor);
			Release(TARGET);

			// While the shot flies another aim is drawn, but unavailable.
			Aim(TARGET);
			Assert.NotEmpty(line.Positions);
			AssertNear(new Color(0f, 0f, 0f, 0.5f), line.StartColor);
			Release(TARGET);
			Assert.Single(Object.FindObjectsOfType<RockAmmunition>(), rock => rock.rigidbody != null);
			EngineHost.RunSeconds(2f);

			FireAt(new Vector3(-0.5f, 0.8f, 0f));
			EngineHost.RunSeconds(2f);
			// The third shot is a bomb, with a narrower line.
			Aim(TARGET);
			Assert.Equal(0.05f, line.StartWidth);
		}

		[Fact]
		public void AChaptersTexturesStayLoadedInItsLevelsAndAreFreedOnLeavingThem()
		{
			LoadLevelWithAGolem(PLAIN_LEVEL, TARGET);
			Assert.True(TextureLoaderManager.IsLoaded("SpecificGuiElements_C00"));
			Assert.True(TextureLoaderManager.IsLoaded("FireBombAmmunition04"));
			Assert.NotNull(TextureLoaderManager.GetTexture<tk2dSpriteCollectionData>("SpecificGuiElements_C00"));

			TapButton(Object.FindObjectOfType<HudGameplayView>(), "_restartButton");
			EngineHost.RunFrames(3);
			Assert.True(TextureLoaderManager.IsLoaded("SpecificGuiElements_C00"));

			peldador.NewToyWars.Loading.LoadingManager.LoadAnotherScene(Scenes.Map.ToString());
			EngineHost.RunFrames(3);
			Assert.False(TextureLoaderManager.IsLoaded("SpecificGuiElements_C00"));
			Assert.False(TextureLoaderManager.IsLoaded("RockAmmunition00"));
			Assert.Null(TextureLoaderManager.GetTexture<Texture>("RockAmmunition00"));
		}

		#endregion

		#region Level building

		/// <summary>
		/// Loads the level's scene built as a level scene is: the level root (inactive while it is
		/// filled) with the level controller and the gameplay view, whose camera shows the level, a
		/// layer slice, the cannon and what addElements puts in; then lets it start. The bomb leaves from the turret itself,
		/// so aimed points are exact.
		/// </summary>
		private static void LoadLevel(LevelIdentification level, Action<Transform> addElements)
		{
			string scene = LevelNameProcessor.GetSceneNameOfLevel(level);
			EngineHost.Scenes[scene] = () =>
			{
				GameObject root = new GameObject("Level");
				root.SetActive(false);
				// The view first: it becomes the scene's root layer before the controller's start
				// actions put their views on top.
				root.AddComponent<GameplayView>();
				root.AddComponent<BallisticLevelController>();
				Camera camera = root.GetComponent<Camera>();
				camera.orthographicSize = 1f;
				root.tag = "MainCamera";
				AddChild<LayerSlice>(root.transform, "LayerSlice");
				Transform cannon = ((CannonSkinReceiver)Object.Instantiate(Resources.Load<CannonSkinReceiver>("Prefabs/Cannon/CannonSkinReceiver"))).transform;
				cannon.parent = root.transform;
				cannon.position = CANNON_POSITION;
				addElements(root.transform);
				root.SetActive(true);
			};
			Application.LoadLevel(scene);
			EngineHost.Frame();
			Object.FindObjectOfType<Cannon>().BombExitOffset = Vector2.zero;
			EngineHost.Frame();
		}

		/// <summary>
		/// The level with one enemy golem.
		/// </summary>
		private static Golem LoadLevelWithAGolem(LevelIdentification level, Vector3 position)
		{
			Golem golem = null;
			LoadLevel(level, root => golem = AddCharacter<Golem>(root, "Golem", Factions.Enemy, position));
			return golem;
		}

		/// <summary>
		/// The plain level with a villager to keep alive and a golem.
		/// </summary>
		private static Villager LoadLevelWithAVillager()
		{
			Villager villager = null;
			LoadLevel(PLAIN_LEVEL, root =>
			{
				villager = AddCharacter<Villager>(root, "Villager", Factions.Ally, new Vector3(1.4f, -0.8f, 0f));
				AddCharacter<Golem>(root, "Golem", Factions.Enemy, TARGET);
			});
			return villager;
		}

		/// <summary>
		/// The plain level with a golem and a gnome whose draw of its appearance (one chance in
		/// ten, right after its idle timer draws its first delay) succeeds.
		/// </summary>
		private static Gnome LoadLevelWithALuckyGnome()
		{
			Gnome gnome = null;
			LoadLevel(PLAIN_LEVEL, root =>
			{
				AddCharacter<Golem>(root, "Golem", Factions.Enemy, TARGET);
				UnityEngine.Random.seed = FindSeed(() => { UnityEngine.Random.Range(0f, 1f); return UnityEngine.Random.Range(0f, 1f) <= 0.1f; });
				gnome = AddGnome(root, new Vector3(1.2f, -0.8f, 0f));
			});
			return gnome;
		}

		private static T AddCharacter<T>(Transform root, string name, Factions faction, Vector3 position) where T : Character
		{
			T character = AddChild<T>(root, name);
			character.transform.position = position;
			character.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 1f);
			SetField(character, "_faction", (int)faction);
			return character;
		}

		/// <summary>
		/// A gnome as its prefab holds it: paused with the level, removed when it falls, with its
		/// particles below it.
		/// </summary>
		private static Gnome AddGnome(Transform root, Vector3 position)
		{
			GameObject gnomeObject = new GameObject("Gnome");
			gnomeObject.transform.parent = root;
			gnomeObject.AddComponent<peldador.Utils.Pause.PausableBehaviour>();
			gnomeObject.AddComponent<DestroyWhenFall>();
			AddChild<ParticleSystem>(gnomeObject.transform, "Particles");
			Gnome gnome = gnomeObject.AddComponent<Gnome>();
			gnome.transform.position = position;
			gnomeObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 1f);
			SetField(gnome, "_faction", (int)Factions.Neutral);
			return gnome;
		}

		#endregion

		#region Playing

		/// <summary>
		/// A tap on the consumable's icon in the HUD's bar.
		/// </summary>
		private static void TapIcon(Consumables consumable)
		{
			Tap(GetField<ConsumablesBar>(Object.FindObjectOfType<HudGameplayView>(), "_consumablesBar").GetConsumableButton(consumable).gameObject);
		}

		/// <summary>
		/// A tap on the button that the view's field holds.
		/// </summary>
		private static void TapButton(Component view, string field)
		{
			Tap(GetField<Object>(view, field) is Component button ? button.gameObject : GetField<GameObject>(view, field));
		}

		private static Vector2 ScreenPositionOf(Vector3 worldPosition)
		{
			return Camera.main.WorldToScreenPoint(worldPosition);
		}

		/// <summary>
		/// Touches and drags so that the aimed point (touch plus the view's offset) is target, and
		/// lets the line be drawn.
		/// </summary>
		private static void Aim(Vector3 target)
		{
			Vector2 touch = ScreenPositionOf(target - TOUCH_OFFSET);
			EngineHost.Touch(touch, TouchPhase.Began);
			EngineHost.Frame();
			EngineHost.Touch(touch, TouchPhase.Moved);
			EngineHost.Frame();
		}

		private static void Release(Vector3 target)
		{
			EngineHost.Touch(ScreenPositionOf(target - TOUCH_OFFSET), TouchPhase.Ended);
			EngineHost.Frame();
		}

		private static void FireAt(Vector3 target)
		{
			Aim(target);
			Release(target);
		}

		/// <summary>
		/// A golem takes two blasts to die.
		/// </summary>
		private static void Kill(Golem golem)
		{
			ExplosionManager.Make(golem.transform.position, 0.1f);
			ExplosionManager.Make(golem.transform.position, 0.1f);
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

		/// <summary>
		/// The first seed for which the draws that follow pass the check.
		/// </summary>
		private static int FindSeed(Func<bool> draws)
		{
			for (int seed = 1; ; seed++)
			{
				UnityEngine.Random.seed = seed;
				if (draws())
				{
					return seed;
				}
			}
		}

		#endregion
	}
}
