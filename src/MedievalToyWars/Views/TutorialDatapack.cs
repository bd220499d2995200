
/*
 * Carries the identifier of the tutorial to show, set once in the constructor.
 */
namespace peldador.MedievalToyWars.Views {
	public class TutorialDatapack {
		private Tutorials _mTutorialIdentifier;
		
		public TutorialDatapack(Tutorials tutorialIdentifier) {
			_mTutorialIdentifier = tutorialIdentifier;
		}
		
		public Tutorials TutorialIdentifier {
			get {
				return _mTutorialIdentifier;
			}
		}
	}
}
