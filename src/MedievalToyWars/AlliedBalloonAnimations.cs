/*
 * Allied balloon animations: flying, flying with a shield, shielding and dying.
 */
namespace peldador.MedievalToyWars
{
	public enum AlliedBalloonAnimations
	{
		Flying,
		FlyingWithShield,
		Shielding,
		Dying
	}
}
