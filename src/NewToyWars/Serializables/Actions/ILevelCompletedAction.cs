using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.NewToyWars.Serializables.Actions
{
	/// <summary>
	/// Defines an action to be enqueued to be executed after the level ends.
	/// </summary>
	public interface ILevelCompletedAction
    {
		/// <summary>
		/// Runs once the level has ended, with the level that was just played.
		/// </summary>
		void Run (LevelIdentification currentLevelIdentification);
    }
}
