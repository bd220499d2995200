/*
 * Level-start action that shows a tutorial overlay when the tutorial is still pending and the
 * retry counter allows it. It clears the pending flag once the level is won. Run subscribes to the
 * controller's end-game event and OnLevelEnded unsubscribes, so the two should be paired on the
 * same controller. mShowedTutorial carries state from Run to the end-game callback.
 */
using peldador.MedievalToyWars.TutorialSystem;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables.Actions;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class PlayTutorialAction : ILevelStartedAction
    {
        [SerializeField] private Tutorials _tutorialToPlay;
                
        [HideInInspector]
        public Tutorials TutorialToPlay
        {
            get
            {
                return _tutorialToPlay;
            }
            set
            {
                _tutorialToPlay = value;
            }
        }

        [HideInInspector]
        public bool NeedsToPlayTutorial
        {
            get
            {
                return TutorialManager.NeedsToPlayTutorial(_tutorialToPlay);
            }
        }

        /// <summary>
        /// Records whether the tutorial was pending when Run began. It is set to true even if the
        /// retry counter kept the view from loading.
        /// </summary>
        private bool mShowedTutorial;
                
        public void Run(BaseLevelController baseLevelController)
        {
            // Subscribed before any check, so the end-game handler runs whether or not the
            // tutorial is shown.
            baseLevelController.OnEndGame += OnEndGame;

            mShowedTutorial = NeedsToPlayTutorial;
            if (mShowedTutorial)
            {
                // Shows the view when the counter is zero or reports reached. A counter that is
                // neither skips the view on this attempt, while the pending flag stays true.
                if (RetryCounters.LevelRetryCounter.GetCounter(RetryCounters.LevelCountersAliases.RETRIES_TO_SHOW_TUTORIAL_COUNTER) == 0 || 
                    RetryCounters.LevelRetryCounter.IsCounterReached(RetryCounters.LevelCountersAliases.RETRIES_TO_SHOW_TUTORIAL_COUNTER))
                {
                    GameObject tutorialView = ViewLoader.Instance.LoadView(ViewsNames.TutorialView);

                    LayerManager.Instance.AddLayerOnTop(tutorialView, true, new TutorialDatapack(_tutorialToPlay), false, false);
                }
            }
        }

        /// <summary>
        /// Only a win clears the pending flag. After a loss the tutorial stays pending for the next
        /// attempt.
        /// </summary>
        private void OnEndGame(bool won, NewToyWars.NumberOfStars? numberOfStars, LevelIdentification nextLevelToGo)
        {
            if (won && mShowedTutorial)
            {
                TutorialManager.SetNeedsToPlayTutorial(_tutorialToPlay, false);
            }
        }

        public void OnLevelEnded(BaseLevelController baseLevelController)
        {
            // Removes the handler added in Run so that the controller stops calling OnEndGame on
            // this action.
            baseLevelController.OnEndGame -= OnEndGame;
        }
    }
}
