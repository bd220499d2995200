namespace peldador.NewToyWars
{
	/// <summary>
	/// Folder's Prefixes that identify subfolders where relevant assets are stored and that need to be adjusted in order to get dynamic loading operative
	/// </summary>
	public enum Folders
	{
		/// <summary>
		/// Folder names used to find assets that are loaded dynamically.
		/// </summary>
		ScriptableObjects,
		Prefabs,
		Views,
		Chapters,
		Levels
	}	
}
