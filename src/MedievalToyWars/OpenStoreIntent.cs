/*
 * Where a request to open the store came from.
 */
namespace peldador.MedievalToyWars
{
	public enum OpenStoreIntent
	{
		FromMapPlusButton,
		FromMapCartButton,
		FromGameplayButton,
		FromInsuficientCoinsButton,
		FromUnlockedItem
		
	}
	
}
