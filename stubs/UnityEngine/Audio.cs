// Stand-in for the Unity engine's audio: sources keep the clip, volume, loop and mute set on them
// and play nothing; a clip is 10 seconds of silence, after which a source that does not loop stops
// (in unscaled game time).
namespace UnityEngine
{
	public partial class AudioClip : Object
	{
		public float length
		{
			get { return 10f; }
		}
	}

	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;

		bool m_Playing;
		float m_PlayedAt;

		public bool isPlaying
		{
			get { return m_Playing && (loop || Time.unscaledTime - m_PlayedAt < clip.length); }
		}

		public void Play()
		{
			m_Playing = clip != null;
			m_PlayedAt = Time.unscaledTime;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public void Pause()
		{
			m_Playing = false;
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
