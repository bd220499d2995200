/*
 * Splash layer that, once started, schedules a Normal-type callback after
 * GameConstants.SPLASH_DELAY to load the Map scene by its enum name.
 */
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Loading;
using peldador.Utils;
using peldador.Utils.LayerSystem;

namespace peldador.MedievalToyWars.Views
{

	[RestrictNumberOfUsedCollections]
	public class SplashView : IInputReceivable
	{

	
		public override void OnStart()
		{

			GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, delegate()
			{
				
				LoadingManager.LoadAnotherScene(Scenes.Map.ToString(), null);
				
			}, 1u, GameConstants.SPLASH_DELAY);

		}

	}

}
