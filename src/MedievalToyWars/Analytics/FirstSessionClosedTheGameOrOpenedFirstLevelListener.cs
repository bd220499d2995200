/*
 * Measures time in the first session and logs a single event for whichever comes first: opening a
 * level from the map, or the game being truly paused. Update accumulates seconds until the event
 * is sent. BroadcastEvent then records the send through SaveManagerAdditions and destroys the
 * object, whose OnDestroy unhooks both handlers.
 */
using peldador.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Store.Managers;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Views;
using UnityEngine;
namespace peldador.MedievalToyWars.Analytics
{
	public class FirstSessionClosedTheGameOrOpenedFirstLevelListener : MonoBehaviour
	{
		#region Initialization
		private BaseMapView mMapView;
		private float mTime;
		private bool mAlreadyBroadcastedEvent;
		
		private void Awake()
		{
			mMapView = FindObjectOfType<BaseMapView>();
			mMapView.OnLevelShortcutClick += OnLevelShortcutClick;
			
			Main.OnTrullyPaused += OnTrulyPaused;
			
			mAlreadyBroadcastedEvent = false;
			mTime = 0;
		}
		
		private void Update()
		{
			if (!mAlreadyBroadcastedEvent)
			{
				// Frame deltas add up to seconds since Awake; e.g. 95.6 seconds is sent as 96
				// after Mathf.RoundToInt.
				mTime += Time.deltaTime;
			}
		}
		
		private void OnLevelShortcutClick(BaseMapView mapView, LevelShortcut levelShortcut)
		{
			BroadcastEvent(FirstSessionClosedTheGameOrOpenedFirstLevel.Actions.OpenedFirstLevel);
		}
		
		private void OnTrulyPaused(bool paused)
		{
			if (paused)
			{
				BroadcastEvent(FirstSessionClosedTheGameOrOpenedFirstLevel.Actions.ClosedTheGame);
			}
		}
		
		private void BroadcastEvent(FirstSessionClosedTheGameOrOpenedFirstLevel.Actions action)
		{
			if (!mAlreadyBroadcastedEvent)
			{
				AnalyticsController.LogEventWithParameters(new FirstSessionClosedTheGameOrOpenedFirstLevel(action, Mathf.RoundToInt(mTime)));
				SaveManagerAdditions.SetBroadcastedFirstSessionClosedTheGameOrOpenedLevel(true);
				// Unity finishes Destroy only at the end of the frame, so this flag makes any
				// event arriving before then do nothing.
				mAlreadyBroadcastedEvent = true;
				Destroy(gameObject);
			}
		}
		
		private void OnDestroy()
		{
			mMapView.OnLevelShortcutClick -= OnLevelShortcutClick;
			Main.OnTrullyPaused -= OnTrulyPaused;
		}
		
		public static void Create()
		{
			GameObject go = new GameObject(typeof(FirstSessionClosedTheGameOrOpenedFirstLevelListener).Name);
			go.AddComponent<FirstSessionClosedTheGameOrOpenedFirstLevelListener>();
		}
		#endregion
	}
}
