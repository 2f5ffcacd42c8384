// Stand-in for Unity's engine (UnityEngine): sound sources that only keep their state.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}
}
