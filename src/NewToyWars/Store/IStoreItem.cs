namespace peldador.NewToyWars.Store
{
	/// <summary>
	/// Represents a certain item, to be bought or not, present in the store.
	/// </summary>
	public interface IStoreItem
	{
		/// <summary>
		/// The name is a localization key, not text to display.
		/// </summary>
		string LocalizedNameKey { get; }
		string Alias { get; }
	}
}
