// Stand-in for the Unity engine's audio: sources keep the clip, volume, loop and mute set on them
// and play nothing.
namespace UnityEngine
{
	public partial class AudioClip : Object
	{
		public float length
		{
			get { return 0f; }
		}
	}

	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
		}
	}

	public partial class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;

		public static bool pause { get; set; }
	}
}
