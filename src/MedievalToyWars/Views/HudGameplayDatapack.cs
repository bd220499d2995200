/*
 * Hands the gameplay HUD the BallisticLevelController of the running level, fixed at construction
 * and exposed read-only.
 */
using peldador.MedievalToyWars.Levels;

namespace peldador.MedievalToyWars.Views {
	public class HudGameplayDatapack {
		private BallisticLevelController _mBallisticLevelController;
		
		public HudGameplayDatapack(BallisticLevelController ballisticLevelController) {
			_mBallisticLevelController = ballisticLevelController;
		}
		
		public BallisticLevelController BallisticLevelController {
			get {
				return _mBallisticLevelController;
			}
		}
	}
}
