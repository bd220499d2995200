/*
 * Static entry point for tutorials. The needs-to-play flags pass straight through to
 * SaveManagerAdditions. GetTutorial loads the prefab from a Resources path built from
 * Folders.Prefabs, SpecialFolders.Tutorials and the id, instantiates it and tags it with the id.
 * It then fetches the title and speech from LocalizationManager, using "KING" and keys formatted
 * from the id.
 */
using System;
using peldador.NewToyWars;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.TutorialSystem
{
	public static class TutorialManager
	{
		public static bool NeedsToPlayTutorial(Tutorials tutorialIdentifier)
		{
			return SaveManagerAdditions.NeedsToPlayTutorial(tutorialIdentifier);
		}

		public static void SetNeedsToPlayTutorial(Tutorials tutorialIdentifier, bool needsToPlay)
		{
			SaveManagerAdditions.SetNeedsToPlayTutorial(tutorialIdentifier, needsToPlay);
		}

		public static Tutorial GetTutorial(Tutorials tutorialIdentifier)
		{
			var prefab = Resources.Load<TutorialAnimation>(Folders.Prefabs + "/" + SpecialFolders.Tutorials + "/" + tutorialIdentifier);
			var tutorialAnimation = (TutorialAnimation) UnityEngine.Object.Instantiate(prefab);
			// The id must be set here, before anything calls Play, because Play plays the Animator
			// state with this same name.
			tutorialAnimation.TutorialToPlay = tutorialIdentifier;

			var title = LocalizationManager.GetText("KING", string.Format(GameConstants.TUTORIAL_TITLE_LOCALIZED_STRING_FORMAT, tutorialIdentifier));
			var speech = LocalizationManager.GetText("KING", string.Format(GameConstants.TUTORIAL_LOCALIZED_STRING_FORMAT, tutorialIdentifier));

			return new Tutorial(tutorialAnimation, title, speech);
		}
	}
}
