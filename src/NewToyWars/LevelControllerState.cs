/*
 * Level controller states: Loaded, Running and Ended.
 */
namespace peldador.NewToyWars
{
	public enum LevelControllerState
	{
		Loaded,
		Running,
		Ended
	}

}
