/*
 * Sets the game up from one object kept across scenes. Awake starts every service in a fixed
 * sequence: data, save and update, currencies, engine services, purchases and notifications, then
 * analytics. Start then loads Splash. The chapters and map elements that play begins with are
 * unlocked once each, after the save and databases are up. Pausing raises OnTrullyPaused, reports
 * the closing events and saves; quitting only saves.
 */
using System;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Databases;
using peldador.MedievalToyWars.Finance;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Serializables;
using peldador.NewToyWars.UpdateSystem;
using peldador.NotificationServices;
using peldador.NotificationServices.NativeToolkit;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using peldador.Utils.Review;
using UnityEngine;

namespace peldador.MedievalToyWars.Store.Managers
{
	/// <summary>
	/// The component of scene Boot: starts the game's services in dependency order, then loads Splash.
	/// </summary>
	public class Main : MonoBehaviour
	{
		/// <summary>
		/// Raised when the application really pauses (true) or comes back (false).
		/// </summary>
		public static event Action<bool> OnTrullyPaused;

		private void Awake()
		{
			// Keeps this object alive across scene loads, so the pause and quit handlers below
			// still run after Boot is left.
			DontDestroyOnLoad(this);
			Application.targetFrameRate = GameConstants.DEFAULT_FRAME_RATE;

			// Data
			LocalizationManager.Initialize();
			BundleIdentifierDatabase.Initialize();
			MapElementsDatabase.Initialize();
			CurrenciesDatabase.Initialize();
			ShopItemsDatabase.Initialize();
			HatsDatabase.Initialize();
			CannonsDatabase.Initialize();

			// Save and update check
			PersistenceBridge.Initialize(GameConstants.SAVE_KEY, GameConstants.SAVE_VECTOR, GameConstants.SAVE_SALT);
			UpdateSystemManagerWrapper.UpdateSystem.RunUpdates();

			// Currencies
			ChapterCurrencyManager.Initialize(new ChapterCurrencyTranslator());
			CurrencyManager.Initialize(new CurrencyLimitCalculator());
			ValuesAccountant.Initialize();

			// Layers, input, animations, schedulers, pause, pools, sound, textures, loading
			LayerManager.Initialize();
			InputManager.Initialize();
			CodeAnimationManager.Initialize();
			GameTimeScheduler.Initialize();
			NextFrameScheduler.Initialize();
			PhysicsPauseManager.Initialize();
			PoolManager.Initialize();
			SoundController.Initialize();
			GameplayTextureLoader.RegisterAllTextureCollections();
			// The factory pops a LoadingView from the pool and shows it, so it needs PoolManager
			// to have been initialized above.
			LoadingManager.Initialize(() =>
			{
				LoadingView loadingView = PoolManager.Instance.PopWithoutPoolElement<LoadingView>();
				loadingView.Show();
				return loadingView;
			});
			// Clears the session's level counts; its handler is removed before it is added, so a
			// second call leaves one subscription.
			LoadingManagerAdditions.Initialize();
			ViewLoader.Initialize();
			StoreConfiguration.Initialize();
			AmmunitionFactory.AmmunitionGenerator = new PoolAmmunitionGenerator();

			// Runs after the save and databases have started, since it reads and sets SaveManager
			// flags.
			UnlockLevelsToStart();

			// Purchases, ads, video rewards, notifications, review
			InternalPurchaseManager.Initialize();
			AdsManager.Initialize();
			VideoRewardManager.Initialize();
			NativeToolkitNotificationsService notificationsService = new NativeToolkitNotificationsService();
			// Local notifications left from earlier sessions are cleared before the service is
			// handed to NotificationsCentral.
			notificationsService.ClearLocalNotifications();
			NotificationsCentral.Initialize(notificationsService);
			ReviewManager.Initialize(new UrlReviewMethod());

			// Analytics
			AnalyticsInitializer.Initialize();
			// The first launch stores the local time in ticks; on every later launch the
			// days-since-first-open report is attempted instead.
			if (!SaveManagerAdditions.HasFirstTimeOpenedGameKey())
			{
				SaveManagerAdditions.SetFirstTimeOpenedGame(DateTime.Now.Ticks);
			}
			else
			{
				AnalyticsController.TryReportOpenedGameAfterDaysEvent();
			}
		}

		private void Start()
		{
			Application.LoadLevel(Scenes.Splash.ToString());
		}

		/// <summary>
		/// On the first run, shows the chapters and unlocks the map elements that play begins with.
		/// </summary>
		private static void UnlockLevelsToStart()
		{
			LevelsToStart levelsToStart = Resources.Load<LevelsToStart>(Folders.ScriptableObjects + "/" + typeof(LevelsToStart).Name);
			foreach (ChapterIdentification chapter in levelsToStart.IdentificationsToUnlock)
			{
				// The flag is set right after the chapter's levels are shown, so later launches
				// skip a chapter already handled.
				if (!SaveManager.AlreadyUnlockedStartLevel(chapter))
				{
					MapUnlocker.ShowLevelsAndTryUnlockFirstPossible(chapter);
					SaveManager.SetAlreadyUnlockedStartLevel(chapter, true);
				}
			}
			foreach (MapElementIdentification element in levelsToStart.MapElementsToUnlock)
			{
				// The same once-only rule as for chapters, here for each map element.
				if (!SaveManager.AlreadyUnlockedStartMapElement(element))
				{
					MapUnlocker.UnlockMapElement(element, true);
					SaveManager.SetAlreadyUnlockedStartMapElement(element, true);
				}
			}
		}

		private void OnApplicationPause(bool paused)
		{
			// Listeners are told both ways: true on leaving, false on coming back.
			if (OnTrullyPaused != null)
			{
				OnTrullyPaused(paused);
			}
			// Only leaving reports the closing events and saves; coming back does neither.
			if (paused)
			{
				AnalyticsController.ReportGameClosedEvents();
				PersistenceBridge.PersistenceManager.Save();
			}
		}

		private void OnApplicationQuit()
		{
			// Saves on quit too, without the closing analytics that pausing sends.
			PersistenceBridge.PersistenceManager.Save();
		}
	}
}
