/*
 * Describes how a level ended: whether it was won, an optional star count, the level played and
 * the level to go to next. All four are set in the constructor and only read afterwards.
 */
using peldador.NewToyWars;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Views {
	public class LevelEndedDatapack {
		private bool _mWon;
		/// <summary>
		/// This field is nullable, so a result can be built with no star count at all, and readers
		/// must check HasValue.
		/// </summary>
		private NumberOfStars? _mNumberOfStars;
		private LevelIdentification _mLevelIdentification;
		private LevelIdentification _mNextLevelToGo;
		
		public LevelEndedDatapack(bool won, NumberOfStars? numberOfStars, LevelIdentification levelIdentification, LevelIdentification nextLevelToGo) {
			_mWon = won;
			_mNumberOfStars = numberOfStars;
			_mLevelIdentification = levelIdentification;
			_mNextLevelToGo = nextLevelToGo;
		}
		
		public bool Won {
			get {
				return _mWon;
			}
		}
		
		public NumberOfStars? NumberOfStars {
			get {
				return _mNumberOfStars;
			}
		}
		
		public LevelIdentification LevelIdentification {
			get {
				return _mLevelIdentification;
			}
		}
		
		public LevelIdentification NextLevelToGo {
			get {
				return _mNextLevelToGo;
			}
		}
	}
}
