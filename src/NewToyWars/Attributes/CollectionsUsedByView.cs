namespace peldador.NewToyWars.Attributes
{
	/// <summary>
	/// How a view tells which sprite collections it uses.
	/// </summary>
	public enum CollectionsUsedByView
	{
		List
	}
}
