/*
 * Mage shield animations: idle, shielding and unshielding.
 */
namespace peldador.MedievalToyWars
{
	public enum MageShieldAnimations
	{
		Idle,
		Shielding,
		Unshielding
	}
}
