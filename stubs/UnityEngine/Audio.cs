// Stand-in for UnityEngine's audio module (AudioSource, AudioClip, filters): holds its settings and play state, written for this project's scripts.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float time { get; set; }
		public void Play() { time = 0; }
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency { get; set; } = 5000;
		public float lowpassResonanceQ { get; set; } = 1;
	}

	public class AudioReverbFilter : Behaviour { }
}
