/*
 * King chat text display: instant speech or typewriter-style typing.
 */
namespace peldador.MedievalToyWars
{
	public enum KingChatMode
	{
		InstantSpeech,
		TypingMachine
	}
}
