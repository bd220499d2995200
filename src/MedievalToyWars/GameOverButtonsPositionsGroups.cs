namespace peldador.MedievalToyWars
{
	/// <summary>
	/// Button layout groups for the game over screen, by level outcome.
	/// </summary>
	public enum GameOverButtonsPositionsGroups
	{
		CanGoToNextLevel,
		BlockNextLevel,
		Failed
	}
}
