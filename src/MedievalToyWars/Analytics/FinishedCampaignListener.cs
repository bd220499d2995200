/*
 * Temporary listener for after a campaign is finished. It logs a FinishedCampaign event each time
 * a level is opened from the map, and one more when the game is truly paused, after which it
 * destroys itself. Create builds its own GameObject and stores the chapter. Awake hooks the
 * scene's map view and the static pause event, and OnDestroy unhooks both.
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
	public class FinishedCampaignListener : MonoBehaviour
	{
		#region Initialization
		private BaseMapView mMapView;
		private ChapterIdentification mFinishedCampaignIdentification;
		
		private void Awake()
		{
			// A BaseMapView must already exist in the scene when the component is added, since the
			// result is used at once.
			mMapView = FindObjectOfType<BaseMapView>();
			mMapView.OnLevelShortcutClick += OnLevelShortcutClick;
			
			Main.OnTrullyPaused += OnTrulyPaused;
		}
		
		private void OnTrulyPaused(bool paused)
		{
			if (paused)
			{
				AnalyticsController.LogEventWithParameters(Events.FinishedCampaign.CreateFromClosedTheGame(mFinishedCampaignIdentification));
				Destroy(gameObject);
			}
		}
		
		private void OnLevelShortcutClick(BaseMapView mapView, LevelShortcut levelShortcut)
		{
			AnalyticsController.LogEventWithParameters(Events.FinishedCampaign.CreateFromOpenedLevel(mFinishedCampaignIdentification, levelShortcut.Identification));
		}

		private void OnDestroy()
		{
			mMapView.OnLevelShortcutClick -= OnLevelShortcutClick;
			Main.OnTrullyPaused -= OnTrulyPaused;
		}
		
		public static FinishedCampaignListener Create(ChapterIdentification finishedCampaignIdentification)
		{
			GameObject go = new GameObject(typeof(FinishedCampaignListener).Name);
			FinishedCampaignListener finishedCampaignListener = go.AddComponent<FinishedCampaignListener>();
			// Awake has already run inside AddComponent; the handlers only read this field later,
			// when events fire.
			finishedCampaignListener.mFinishedCampaignIdentification = finishedCampaignIdentification;
			
			return finishedCampaignListener;
		}
		#endregion
	}
}
