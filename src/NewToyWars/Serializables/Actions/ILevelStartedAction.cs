using System;
using Object = UnityEngine.Object;
using peldador.NewToyWars.Levels;

namespace peldador.NewToyWars.Serializables.Actions
{
	/// <summary>
	/// Defines a contract for a certain action that has to be computed when a level is initiated.
	/// </summary>
	public interface ILevelStartedAction
	{
		/// <summary>
		/// Run happens at level start; OnLevelEnded gets the same controller when the level ends.
		/// </summary>
		void Run (BaseLevelController baseLevelController);
        void OnLevelEnded (BaseLevelController baseLevelController);
	}
}
