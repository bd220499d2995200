namespace peldador.MedievalToyWars
{
	/// <summary>
	/// Gnome animation states. The two Prerun entries differ: one loops and one plays once before
	/// the run.
	/// </summary>
	public enum GnomeAnimations
	{
		Idle,
		Dead,
		Run,
		Prerun_Loop,
		/* Animação única que chama a animação de corrida do gnomo */
		Prerun_Single
	}
}
