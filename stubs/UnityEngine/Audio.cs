// Stand-in for Unity's AudioSource, AudioClip and AudioListener (Unity is not rebuilt here; nothing is heard).
namespace UnityEngine
{
	public partial class AudioClip : Object
	{
		public float length { get; set; }
	}

	public partial class AudioListener : Behaviour { }

	public partial class AudioSource : Behaviour
	{
		bool mPlaying;
		float mStartedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		// A clip of known length stops by itself after that much real time, unless looping.
		public bool isPlaying
		{
			get
			{
				if (mPlaying && !loop && clip != null && clip.length > 0f && pitch != 0f && Time.realtimeSinceStartup - mStartedAt >= clip.length / Mathf.Abs(pitch)) mPlaying = false;
				return mPlaying;
			}
		}

		public void Play() { mPlaying = true; mStartedAt = Time.realtimeSinceStartup; }
		public void Stop() { mPlaying = false; }
		/// <summary>
		/// Empty here; in Unity the shot plays and sets isPlaying.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
