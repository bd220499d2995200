/*
 * Read-only holder that pairs a tutorial's instantiated animation with its localized title and
 * speech text, as built by TutorialManager.GetTutorial.
 */
namespace peldador.MedievalToyWars.TutorialSystem
{
	public class Tutorial
	{
		private TutorialAnimation _mAnimation;
		private string _mTitle;
		private string _mSpeech;

		public Tutorial(TutorialAnimation animation, string title, string speech)
		{
			_mAnimation = animation;
			_mTitle = title;
			_mSpeech = speech;
		}

		public TutorialAnimation Animation
		{
			get {  return _mAnimation; }
		}

		public string Title
		{
			get { return _mTitle;}
		}

		public string Speech
		{
			get { return _mSpeech;}
		}
	}
}
