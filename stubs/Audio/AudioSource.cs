// Stand-in for UnityEngine.AudioSource (Unity engine, not available on .NET): keeps the playing state and time of its clip, no sound.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;

		[NonSerialized] bool playing;
		[NonSerialized] float playTime;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			if (clip == null)
				return;
			playing = true;
			playTime = 0f;
		}

		public void Stop()
		{
			playing = false;
			playTime = 0f;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		protected internal override void EngineAwake()
		{
			if (playOnAwake && enabled)
				Play();
		}

		// Audio runs on real time, at the pitch; a clip that is not looping ends at its length.
		protected internal override void EngineUpdate()
		{
			if (!playing || clip == null)
				return;
			playTime += Time.unscaledDeltaTime * Math.Abs(pitch);
			if (playTime < clip.length)
				return;
			if (loop && clip.length > 0f)
				playTime %= clip.length;
			else
				Stop();
		}
	}
}
