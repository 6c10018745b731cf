using System.Collections.Generic;
using UnityEngine;

namespace ValnoNor.Sound
{
	/// <summary>
	/// Lazily created, scene-surviving player of the Resources sounds: effects on numbered
	/// channels (one sound at a time on each; no channel overlaps freely), one music track and a
	/// queue of voice lines played one after another. The mute switch is kept in PlayerPrefs;
	/// nothing starts while muted, and muting stops what is playing.
	/// </summary>
	public class SB_SoundManager : MonoBehaviour
	{
		public const string MUTED_KEY = "SB_SoundMuted";
		public const int NO_CHANNEL = -1;

		private static SB_SoundManager _instance;
		public static SB_SoundManager instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject go = new GameObject("SB_SoundManager");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<SB_SoundManager>();
				}
				return _instance;
			}
		}

		private Dictionary<int, AudioSource> _channels = new Dictionary<int, AudioSource>();
		private AudioSource _music;
		private AudioSource _voice;
		private Queue<KeyValuePair<string, float>> _voiceQueue = new Queue<KeyValuePair<string, float>>();
		private string _musicId;
		private float _musicVolume;
		private bool _musicLoop;

		/// <summary>
		/// Unmuting starts the last music asked for again.
		/// </summary>
		public bool muted
		{
			get { return PlayerPrefs.GetInt(MUTED_KEY, 0) == 1; }
			set
			{
				PlayerPrefs.SetInt(MUTED_KEY, value ? 1 : 0);
				PlayerPrefs.Save();
				if (value)
				{
					_voiceQueue.Clear();
					foreach (AudioSource source in GetComponents<AudioSource>())
					{
						source.Stop();
					}
				}
				else if (_musicId != null)
				{
					StartMusic();
				}
			}
		}

		public void PlaySound(string path, float volume, int channel = NO_CHANNEL)
		{
			AudioClip clip = muted ? null : LoadClip(path);
			if (clip == null)
			{
				return;
			}
			if (channel == NO_CHANNEL)
			{
				GetChannel(NO_CHANNEL).PlayOneShot(clip, volume);
				return;
			}
			AudioSource source = GetChannel(channel);
			source.Stop();
			source.clip = clip;
			source.volume = volume;
			source.Play();
		}

		/// <summary>
		/// Music already playing goes on rather than starting over.
		/// </summary>
		public void PlayMusic(string id, float volume, bool loop)
		{
			bool same = id == _musicId && _music != null && _music.isPlaying;
			_musicId = id;
			_musicVolume = volume;
			_musicLoop = loop;
			if (!muted && !same)
			{
				StartMusic();
			}
		}

		/// <summary>
		/// Plays path once the voice lines before it have finished.
		/// </summary>
		public void PlayVoiceQueued(string path, float volume)
		{
			if (muted)
			{
				return;
			}
			_voiceQueue.Enqueue(new KeyValuePair<string, float>(path, volume));
			PlayNextVoice();
		}

		private void Update()
		{
			PlayNextVoice();
		}

		private void PlayNextVoice()
		{
			if (_voice == null)
			{
				_voice = gameObject.AddComponent<AudioSource>();
			}
			while (!_voice.isPlaying && _voiceQueue.Count > 0)
			{
				KeyValuePair<string, float> next = _voiceQueue.Dequeue();
				_voice.clip = LoadClip(next.Key);
				_voice.volume = next.Value;
				_voice.Play();
			}
		}

		private void StartMusic()
		{
			if (_music == null)
			{
				_music = gameObject.AddComponent<AudioSource>();
			}
			_music.Stop();
			_music.clip = LoadClip(_musicId);
			_music.volume = _musicVolume;
			_music.loop = _musicLoop;
			_music.Play();
		}

		private AudioSource GetChannel(int channel)
		{
			AudioSource source;
			if (!_channels.TryGetValue(channel, out source))
			{
				source = gameObject.AddComponent<AudioSource>();
				_channels[channel] = source;
			}
			return source;
		}

		private AudioClip LoadClip(string path)
		{
			AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
			if (clip == null)
			{
				Debug.LogWarning("[SB_SoundManager] no sound at " + path);
			}
			return clip;
		}
	}
}
