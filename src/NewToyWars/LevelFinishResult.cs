/*
 * Won is an alias of Accomplish, so both share value 0 and compare equal.
 */
namespace peldador.NewToyWars
{
	public enum LevelFinishResult
	{
		Accomplish,
		Upgrade,
		Won = Accomplish
	}
}
