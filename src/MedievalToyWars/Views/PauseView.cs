/*
 * Pause overlay for a level. Physics is paused in Awake and resumed in OnDestroy. Its buttons
 * close the overlay, toggle mute, load the map scene or reload the current scene. The datapack is
 * the level controller, and the label shows the level's 1-based position within its chapter. The
 * volume is lowered while the overlay is up, and a slide sound plays on entry and exit.
 */
using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Loading;
using peldador.NewToyWars.Serializables;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using UnityEngine;
using peldador.NewToyWars.Levels.Identification;
using peldador.tk2d;
using peldador.NewToyWars.Levels;

namespace peldador.MedievalToyWars.Views
{
	[RestrictNumberOfUsedCollections]
	public class PauseView : IInputReceivable
	{
		[SerializeField] private GameObject _playButton = null;
		[SerializeField] private GameObject _soundButton = null;
		[SerializeField] private GameObject _mapButton = null;
		[SerializeField] private GameObject _retryButton = null;
		
		[SerializeField] private MuteButton _muteButton;
		[SerializeField] private tk2dTextMesh _levelIdentifier = null;

		private void Awake ()
		{
			// Pausing in Awake and resuming in OnDestroy ties the physics pause to the overlay's
			// lifetime, whichever button ends it.
			PhysicsPauseManager.Instance.Pause();
			
			RegisterButtonAction(_playButton.name, go => {}, go =>
			                                                 {
			                                                 	Close();
			                                                 });

            RegisterButtonAction(_muteButton.name, go => {}, go =>
			                                                 {
			                                                 	_muteButton.EvaluateMute();
			                                                 });

			RegisterButtonAction(_mapButton.name, go => {}, go =>
                                                            {
                                                                GoToMap();
                                                            });

            RegisterButtonAction(_retryButton.name, go => { }, go =>
            {
                // Reloads the scene that is currently loaded, restarting the level.
                LoadingManager.LoadAnotherScene(Application.loadedLevelName);
            });
		}
		
		public override void OnStart ()
		{
		}

		private void OnDestroy ()
		{
			PhysicsPauseManager.Instance.Resume();
		}

		private void Close()
		{
			LayerManager.Instance.RemoveLayer(gameObject, false, true);
		}
		
		private void GoToMap()
		{
			LoadingManager.LoadAnotherScene(Scenes.Map.ToString());
		}

        public override void OnDataPackReceived(object dataPack)
        {
            BaseLevelController baseLevelController = (BaseLevelController)dataPack;
            LevelIdentification identification = baseLevelController.LevelIdentification;
            
            Chapter chapter = ChaptersDatabase.GetChapter(identification);

            // The label uses the position within the chapter, not the id. Index 0 shows "LEVEL 1";
            // an identification not in the list gives -1 and shows 0.
            int index = chapter.GetAllLevels().IndexOf(identification);

            _levelIdentifier.text = LocalizationManager.GetText("INTERFACE", "LEVEL_NAME_TEXT").ToUpperInvariant() + " " +
            	(index + 1);
        }

        public override void OnLayerEffectStarted(bool removing)
        {
            // The argument is true while appearing and false while being removed.
            SoundController.PlaySlideEffect(!removing);

            if (removing)
            {
                SoundController.RemoveLowerVolumeLock();
            }
            else
            {
                SoundController.AddLowerVolumeLock();
            }
        }

        /// <summary>
        /// Escape acts like the play button and always reports the key as handled.
        /// </summary>
        public override bool OnEscapeKeyDown()
        {
        	Close();
            return true;
        }
	}
}
