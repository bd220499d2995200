/*
 * Music clip names; the two FORMAT constants take a chapter value at the {0} placeholder through
 * string.Format.
 */
namespace peldador.MedievalToyWars
{
	public static class Musics
	{
		public const string MAP_MUSIC_INTRO = "NTO-map-music-intro";
		public const string MAP_MUSIC_LOOP = "NTO-map-music-loop";
		public const string BGM_GAMEPLAY_FORMAT = "bgm-chapter{0}";
		public const string BGM_GAMEPLAY_LOOP_FORMAT = "bgm-chapter{0}-loop";
	}
}
