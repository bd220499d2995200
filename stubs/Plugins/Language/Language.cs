// Stand-in for the "Language" localization plugin that LocalizedTextMesh reads: no language data
// is installed here, so a key stands for its own text, as the plugin answers for a missing key.
public static class Language
{
	public static string Get(string key)
	{
		return key;
	}
}
