/*
 * Idle flag animations for an available flag and for one to three stars.
 */
namespace peldador.MedievalToyWars
{
	public enum IdleFlagAnimations
	{
		AvailableFlagIdle,
		Star1FlagIdle,
		Star2FlagIdle,
		Star3FlagIdle
	}
}
