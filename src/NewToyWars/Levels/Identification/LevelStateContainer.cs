namespace peldador.NewToyWars.Levels.Identification
{
	/// <summary>
	/// Saved state of a level; NumberOfStars is null unless the level is accomplished with a saved
	/// count.
	/// </summary>
	public class LevelStateContainer
	{
		private readonly LevelStates _mLevelState;
		private readonly NumberOfStars? _mNumberOfStars;

		public LevelStateContainer(LevelStates levelState, NumberOfStars? numberOfStars)
		{
			this._mLevelState = levelState;
			this._mNumberOfStars = numberOfStars;
		}

		public LevelStates LevelState
		{
			get
			{
				return this._mLevelState;
			}
		}

		public NumberOfStars? NumberOfStars
		{
			get
			{
				return this._mNumberOfStars;
			}
		}
	}
}
