// Stand-in for the Unity engine: audio clips, sources and the listener; nothing is heard, a source plays as already finished.
namespace UnityEngine
{
	/// <summary>
	/// A sound asset; it holds no samples, so its length is 0.
	/// </summary>
	public class AudioClip : Object
	{
		public float length
		{
			get { return 0f; }
		}
	}

	/// <summary>
	/// Holds its clip and settings; a clip of no length is over as soon as it is played, so isPlaying is false.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;

		public bool isPlaying
		{
			get { return false; }
		}

		public void Play()
		{
		}

		public void PlayDelayed( float delay )
		{
		}

		public void Pause()
		{
		}

		public void Stop()
		{
		}
	}

	/// <summary>
	/// The ear of the scene; nothing is heard.
	/// </summary>
	public class AudioListener : Behaviour
	{
	}
}
