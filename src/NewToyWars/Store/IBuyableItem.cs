/*
 * An item the store can sell, known by its store alias.
 */
namespace peldador.NewToyWars.Store
{
	public interface IBuyableItem
	{
		string StoreAlias
		{
			get;
		}
	}
}
