// Stands in for UnityEngine.AudioClip and AudioSource. Sounds are blank: playing one logs "Audio: play NAME" and the
// source counts as playing for the clip's length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		private float _volume = 1f;
		public AudioClip clip;
		public bool loop;
		/// <summary>Seconds into the clip while playing.</summary>
		public float time;
		public bool isPlaying { get; private set; }

		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }

		public void Play()
		{
			if (clip == null) return;
			Log(clip);
			isPlaying = true;
			time = 0f;
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
		{
			if (oneShot != null) Log(oneShot);
		}

		private static void Log(AudioClip c) { Debug.Log("Audio: play " + c.name); }

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}

		/// <summary>A clip that does not loop stops at its end.</summary>
		internal override void EngineUpdate()
		{
			if (!isPlaying || clip == null) return;
			time += Time.deltaTime;
			if (time < clip.length) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else Stop();
		}
	}
}
