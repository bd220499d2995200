/*
 * Watches the map after a chapter's free levels are unlocked. It logs an
 * UnlockedCampaignFreeLevels event for every level opened from the map, flagging whether that
 * level belongs to the watched chapter. Create sets the chapter after Awake has already hooked the
 * map view and pause event. A true pause only destroys the object, and OnDestroy then unhooks both
 * handlers.
 */
using peldador.Analytics;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Store.Managers;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Views;
using UnityEngine;
namespace peldador.MedievalToyWars.Analytics
{
	public class UnlockedCampaignFreeLevelsListener : MonoBehaviour
	{
		#region Initialization
		private BaseMapView mMapView;
		private ChapterIdentification mChapterToWatch;
		
		private void Awake()
		{
			mMapView = FindObjectOfType<BaseMapView>();
			mMapView.OnLevelShortcutClick += OnLevelShortcutClick;
			
			Main.OnTrullyPaused += OnTrulyPaused;
		}
		
		private void OnTrulyPaused(bool paused)
		{
			if (paused)
			{
				Destroy(gameObject);
			}
		}
		
		private void OnLevelShortcutClick(BaseMapView mapView, LevelShortcut levelShortcut)
		{
			// Only chapter ids are compared, so any level of the watched chapter logs true and any
			// other chapter's level logs false.
			AnalyticsController.LogEventWithParameters(new Analytics.Events.UnlockedCampaignFreeLevels(mChapterToWatch, levelShortcut.Identification.ChapterId == mChapterToWatch.ChapterId));
		}

		private void OnDestroy()
		{
			mMapView.OnLevelShortcutClick -= OnLevelShortcutClick;
			Main.OnTrullyPaused -= OnTrulyPaused;
		}
		
		public static UnlockedCampaignFreeLevelsListener Create(ChapterIdentification chapterToWatch)
		{
			GameObject go = new GameObject(typeof(UnlockedCampaignFreeLevelsListener).Name);
			UnlockedCampaignFreeLevelsListener unlockedCampaignFreeLevelsListener = go.AddComponent<UnlockedCampaignFreeLevelsListener>();
			unlockedCampaignFreeLevelsListener.mChapterToWatch = chapterToWatch;
			
			return unlockedCampaignFreeLevelsListener;
		}
		#endregion
	}
}
