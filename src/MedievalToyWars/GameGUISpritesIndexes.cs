namespace peldador.MedievalToyWars
{
	/// <summary>
	/// Sprite ids of the game GUI collection that code sets by number.
	/// </summary>
	public static class GameGUISpritesIndexes
	{
		/// <summary>
		/// The plain map button.
		/// </summary>
		public const int MAP = GameConstants.BT_MAP_INDEX;
		/// <summary>
		/// The map button marked for a forced return to the map.
		/// </summary>
		public const int MAP_HEALING = GameConstants.BT_FORCE_TO_MAP_SPRITE_INDEX;
	}
}
