/*
 * These tests cover the save layer, level identifications and level data, driving a freshly booted
 * game through TestGame's Start and End. PauseAndRestart sends the pause message, which flushes
 * the save, and then boots again over the same folder. Values read after that come from the file
 * and not from memory. StartLevel loads a level's scene and adds a controller subclass that
 * exposes Endgame. That lets tests end a level directly and check the stars paid, the states saved
 * and the next level offered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using peldador.MedievalToyWars.Skins;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using UnityEngine;
using Xunit;
using static MedievalToyWars.Tests.TestGame;

namespace MedievalToyWars.Tests
{
	/// <summary>
	/// The encrypted save, the level identifications and the game data, each test on a freshly
	/// booted game with a save folder of its own.
	/// </summary>
	public class SaveDataTests : IDisposable
	{
		/// <summary>
		/// Currency alias for stars, used with CurrencyManager and ShoppingManager like the
		/// DIAMONDS alias that comes through the static import of TestGame.
		/// </summary>
		private const string STARS = "Stars";

		/// <summary>
		/// xUnit builds a new instance for every test, so each test gets its own Start and End and
		/// shares no state through this class.
		/// </summary>
		public SaveDataTests()
		{
			Start();
		}

		public void Dispose()
		{
			End();
		}

		/// <summary>
		/// The application pauses (the save is flushed), then the game starts again over the same
		/// save folder.
		/// </summary>
		private static void PauseAndRestart()
		{
			EngineHost.Broadcast("OnApplicationPause", true);
			// Boot reloads from the file just flushed, so an assertion after it fails if a value
			// was only held in memory.
			Boot();
		}

		private static string ReadPlayerPrefsFile()
		{
			// The flat JSON object the persistence layer writes: key to marked value, both as
			// strings.
			return File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"));
		}

		/// <summary>
		/// Loads the level's scene with a level controller whose only extra is a public Endgame.
		/// </summary>
		private static FinishingLevelController StartLevel(LevelIdentification level)
		{
			string scene = LevelNameProcessor.GetSceneNameOfLevel(level);
			// Scenes maps a scene name to the code that builds it. An empty builder lets LoadLevel
			// switch to the level's name without building anything, so the controller added next
			// is the level's controller.
			EngineHost.Scenes[scene] = () => { };
			Application.LoadLevel(scene);
			return new GameObject("LevelController").AddComponent<FinishingLevelController>();
		}

		/// <summary>
		/// Endgame is protected on BaseLevelController; this subclass only forwards to it.
		/// </summary>
		private sealed class FinishingLevelController : BaseLevelController
		{
			public void Finish(bool won, NumberOfStars? numberOfStars)
			{
				Endgame(won, numberOfStars);
			}
		}

		#region Save

		[Fact]
		public void LevelProgressSurvivesARestartAndTheFileHoldsNoPlainKeyOrValue()
		{
			var level = new LevelIdentification(0, 1, 2);
			SaveManager.SetLevelState(level, LevelStates.Accomplished);
			SaveManager.SetLevelStars(level, NumberOfStars.Two);

			PauseAndRestart();

			LevelStateContainer state = SaveManager.GetLevelState(level);
			Assert.Equal(LevelStates.Accomplished, state.LevelState);
			Assert.Equal(NumberOfStars.Two, state.NumberOfStars);
			string file = ReadPlayerPrefsFile();
			// Neither the save's key names nor the level's text form may appear in the file, so
			// keys as well as values are encoded.
			Assert.DoesNotContain("StateOfLevel", file);
			Assert.DoesNotContain("NumberOfStarsInLevel", file);
			Assert.DoesNotContain(level.ToString(), file);
			// PlayerPrefs writes a type mark and a colon before each value: none is a plain number.
			var values = JsonSerializer.Deserialize<Dictionary<string, string>>(file).Values;
			// Substring(2) drops the two-character mark. A stored star count written as "i:2"
			// would leave "2", parse as a number, and fail the test.
			Assert.All(values, value => Assert.False(double.TryParse(value.Substring(2), out _), value));
		}

		[Fact]
		public void DeletedAndWipedValuesStayGoneAfterARestart()
		{
			PersistenceBridge.PersistenceManager.SetInt32("Deleted", 5);
			PersistenceBridge.PersistenceManager.SetString("Kept", "text");
			PersistenceBridge.PersistenceManager.SetFloat("Fraction", 1.5f);
			// Saving first puts "Deleted" into the file, so the later flush must actually remove a
			// written key rather than just never write it.
			PersistenceBridge.PersistenceManager.Save();
			PersistenceBridge.PersistenceManager.DeleteKey("Deleted");

			Assert.False(PersistenceBridge.PersistenceManager.HasKey("Deleted"));
			// A missing key reads as the default passed in.
			Assert.Equal(-1, PersistenceBridge.PersistenceManager.GetInt32("Deleted", -1));
			PauseAndRestart();
			Assert.Equal(-1, PersistenceBridge.PersistenceManager.GetInt32("Deleted", -1));
			Assert.Equal("text", PersistenceBridge.PersistenceManager.GetString("Kept", null));
			// 1.5 is exact in binary, so equality without a tolerance is valid after the round
			// trip.
			Assert.Equal(1.5f, PersistenceBridge.PersistenceManager.GetFloat("Fraction", 0f));

			// The settings' clean-data button: everything goes, and the flush keeps it gone.
			PersistenceBridge.PersistenceManager.DeleteAll();
			PauseAndRestart();
			Assert.False(PersistenceBridge.PersistenceManager.HasKey("Kept"));
		}

		[Fact]
		public void AValueEditedInTheFileReadsAsItsDefault()
		{
			PersistenceBridge.PersistenceManager.SetString("Name", "text");
			PersistenceBridge.PersistenceManager.SetInt32("Number", 7);
			// Only a flush, with no boot, so the file can be edited between the write and the next
			// read.
			EngineHost.Broadcast("OnApplicationPause", true);
			var values = JsonSerializer.Deserialize<Dictionary<string, string>>(ReadPlayerPrefsFile());
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"),
				JsonSerializer.Serialize(values.ToDictionary(pair => pair.Key, pair => "s:AAAA")));

			// Every value is now the same fixed text with its key kept. Boot must read it without
			// throwing, and each get falls back to its default.
			Boot();

			Assert.Equal("default", PersistenceBridge.PersistenceManager.GetString("Name", "default"));
			Assert.Equal(-1, PersistenceBridge.PersistenceManager.GetInt32("Number", -1));
		}

		#endregion

		#region Identifications

		[Fact]
		public void LevelIdentificationsCompareAllThreeIdsAndRoundTripThroughText()
		{
			var level = new LevelIdentification(1, 2, 3);

			// The text form parses back to an equal identification.
			Assert.Equal(level, LevelIdentification.FromStringValue(level.ToString()));
			Assert.True(level == new LevelIdentification(1, 2, 3));
			// Each of the three parts takes part in equality; a group with the same first two
			// parts is still not equal.
			Assert.False(level == new LevelIdentification(1, 2, 4));
			Assert.False(level == new LevelIdentification(1, 3, 3));
			Assert.False(level.Equals(new GroupIdentification(1, 2)));
			// A different but equal instance finds the entry, so the hash code agrees with Equals.
			Assert.True(new Dictionary<LevelIdentification, int> { { level, 1 } }.ContainsKey(new LevelIdentification(1, 2, 3)));

			var sorted = new List<LevelIdentification> { new LevelIdentification(1, 0, 0), new LevelIdentification(0, 10, 0), new LevelIdentification(0, 2, 1), new LevelIdentification(0, 2, 0) };
			// Sorting compares chapter, then group, then level as numbers: (0,10,0) comes after
			// (0,2,1), which text order would reverse.
			sorted.Sort();
			Assert.Equal(new[] { new LevelIdentification(0, 2, 0), new LevelIdentification(0, 2, 1), new LevelIdentification(0, 10, 0), new LevelIdentification(1, 0, 0) }, sorted);
		}

		[Fact]
		public void LevelScenesNameTheirLevelAndOtherScenesNone()
		{
			var level = new LevelIdentification(0, 2, 1);
			string scene = LevelNameProcessor.GetSceneNameOfLevel(level);

			// GetSceneNameOfLevel and TryGetLevelIdentification are inverses for level scenes;
			// other scene names give null and are not gameplay.
			Assert.Equal(level, LevelNameProcessor.TryGetLevelIdentification(scene));
			Assert.True(LevelNameProcessor.IsGameplayLevel(scene));
			foreach (string other in new[] { "Boot", "Splash", "Map" })
			{
				Assert.Null(LevelNameProcessor.TryGetLevelIdentification(other));
				Assert.False(LevelNameProcessor.IsGameplayLevel(other));
			}

			StartLevel(level);
			// After StartLevel the current level is answered from the scene just loaded.
			Assert.Equal(level, LevelNameProcessor.GetCurrentLevelIdentification());
		}

		#endregion

		#region Data

		[Fact]
		public void EveryLevelOfTheChaptersHasItsDataWithAmmunition()
		{
			var levels = ChaptersDatabase.GetAllChapters().SelectMany(chapter => chapter.GetAllLevels()).ToArray();

			// Guards against Assert.All passing on an empty list.
			Assert.NotEmpty(levels);
			Assert.All(levels, level => Assert.NotEmpty(LevelsDatabase.GetLevel(level).AmmunitionsQueue));
		}

		[Fact]
		public void FinishingALevelPaysTheStarDifferenceSavesItAndOpensTheNextGroup()
		{
			var level = new LevelIdentification(0, 0, 2);
			var firstOfNextGroup = new LevelIdentification(0, 1, 0);
			// Marked available so the level can be played on this fresh save.
			SaveManager.SetLevelState(level, LevelStates.Available);
			FinishingLevelController controller = StartLevel(level);
			LevelIdentification nextLevel = null;
			controller.OnEndGame += (won, numberOfStars, nextLevelToGo) => nextLevel = nextLevelToGo;

			controller.Finish(true, NumberOfStars.One);
			// The first win pays 1 star. The second pays only the difference, 3 - 1 = 2, for a
			// balance of 3.
			controller.Finish(true, NumberOfStars.Three);

			Assert.Equal(3f, CurrencyManager.Instance.GetValue(STARS));
			LevelStateContainer state = SaveManager.GetLevelState(level);
			Assert.Equal(LevelStates.Accomplished, state.LevelState);
			Assert.Equal(NumberOfStars.Three, state.NumberOfStars);
			Assert.Equal(LevelStates.Available, SaveManager.GetLevelState(firstOfNextGroup).LevelState);
			// The last level of group (0,0) opens the first level of group (0,1) and offers it as
			// the next level.
			Assert.Equal(firstOfNextGroup, nextLevel);
		}

		[Fact]
		public void LosingOpensNothingAndAReplayWithFewerStarsPaysNothing()
		{
			var level = new LevelIdentification(0, 0, 0);
			FinishingLevelController controller = StartLevel(level);
			// Seeded with a non-null value so that Assert.Null proves the handler ran and passed
			// null.
			LevelIdentification nextLevel = new LevelIdentification(9, 9, 9);
			controller.OnEndGame += (won, numberOfStars, nextLevelToGo) => nextLevel = nextLevelToGo;

			controller.Finish(false, null);

			Assert.Null(nextLevel);
			Assert.Equal(LevelStates.Available, SaveManager.GetLevelState(level).LevelState);
			// A loss leaves the level available and the next one blocked.
			Assert.Equal(LevelStates.Blocked, SaveManager.GetLevelState(new LevelIdentification(0, 0, 1)).LevelState);

			controller.Finish(true, NumberOfStars.Two);
			controller.Finish(true, NumberOfStars.One);

			// Two stars pay 2; the later one-star win pays nothing, because the saved count never
			// goes down.
			Assert.Equal(2f, CurrencyManager.Instance.GetValue(STARS));
			Assert.Equal(NumberOfStars.Two, SaveManager.GetLevelState(level).NumberOfStars);
		}

		[Fact]
		public void BuyingAPackageTakesItsPriceAndGrantsItsGoodsOnlyWhenTheBalanceCoversIt()
		{
			const string hat = "SARACEN";
			string alias = hat + "_Hat";
			float price = ShoppingManager.GetLocalPrices(alias).First(localPrice => localPrice.CurrencyAlias == DIAMONDS).Amount;
			CurrencyManager.Instance.AddValue(DIAMONDS, price - 1);

			// With a balance of price - 1, the diamond price is not covered. The star price is not
			// covered either, since the fresh save holds no stars.
			Assert.False(ShoppingManager.CanBuy(alias, DIAMONDS));
			Assert.False(ShoppingManager.CanBuy(alias, STARS));
			// Balance becomes price + 10. For a price of 50: 49, then 60, and 10 left after the
			// purchase.
			CurrencyManager.Instance.AddValue(DIAMONDS, 11);
			Assert.True(ShoppingManager.CanBuy(alias, DIAMONDS));

			ShoppingManager.Buy(alias, DIAMONDS);

			Assert.Equal(10f, CurrencyManager.Instance.GetValue(DIAMONDS));
			Assert.True(SkinCentral.IsHatAvailable(hat));
		}

		[Fact]
		public void WinningTheStarsAPackageCostsUnlocksItAndKeepsTheStars()
		{
			const string hat = "CENTURIAN";
			float price = ShoppingManager.GetLocalPrices(hat + "_Hat").First(localPrice => localPrice.CurrencyAlias == STARS).Amount;
			// One star short of the hat's star price.
			CurrencyManager.Instance.AddValue(STARS, price - 1);
			Assert.False(SkinCentral.IsHatAvailable(hat));

			StartLevel(new LevelIdentification(0, 0, 0)).Finish(true, NumberOfStars.One);

			Assert.True(SkinCentral.IsHatAvailable(hat));
			// Reaching the price unlocks the hat without spending the stars: the balance stays at
			// the price.
			Assert.Equal(price, CurrencyManager.Instance.GetValue(STARS));
		}

		[Fact]
		public void TheFirstRunUnlocksTheStartLevelsAndMapElementsOnce()
		{
			var first = new LevelIdentification(0, 0, 0);
			var second = new LevelIdentification(0, 0, 1);
			var gate = new MapElementIdentification(2);

			// A first run leaves the first level available, the second blocked, chapter 1 unknown
			// and the gate visible.
			Assert.Equal(LevelStates.Available, SaveManager.GetLevelState(first).LevelState);
			Assert.Equal(LevelStates.Blocked, SaveManager.GetLevelState(second).LevelState);
			Assert.Equal(LevelStates.Unknown, SaveManager.GetLevelState(new LevelIdentification(1, 0, 0)).LevelState);
			Assert.True(SaveManager.IsMapElementVisible(gate));

			// Were the start unlocks run again, the second level would open and the gate reappear.
			SaveManager.SetLevelState(first, LevelStates.Accomplished);
			MapUnlocker.UnlockMapElement(gate, false);
			PauseAndRestart();

			// After the restart the second level is still blocked and the gate still hidden, so
			// the start unlocks ran only on the first run.
			Assert.Equal(LevelStates.Blocked, SaveManager.GetLevelState(second).LevelState);
			Assert.False(SaveManager.IsMapElementVisible(gate));
		}

		#endregion
	}
}
