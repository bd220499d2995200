/*
 * Soldier animations: idle, dying and shielded.
 */
namespace peldador.MedievalToyWars
{
	public enum SoldierAnimations
	{
		SoldierIdle,
		SoldierDying,
		SoldierShield
	}
}
