/*
 * Plays music and sound effects through three AudioSources that Awake adds to this object: looping
 * music, one-shot effects, and one looping effect. Clips load by name from soundFolder through
 * ResourceLoader's cache. Apart from starting a clip or muting instantly, the music volume only
 * changes in Update. Update moves it toward a target at fadeSpeed per unscaled second. That is how
 * muting fades, and how TransitionToMusic fades out, switches to pendingMusic and fades the new
 * music back in.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour {
    public string soundFolder = "Sounds/";
    public float musicVolume = 1f;
    public float soundVolume = 1f;
    public float muteFadeSec = 0.5f;

    static SoundPlayer ins;
    public static SoundPlayer Ins { get { return ins; } }

    AudioSource musicSource;
    AudioSource soundSource;
    AudioSource loopSoundSource;
    bool isMuteMusic;
    bool isMuteSound;
    AudioClip currentMusic;
    AudioClip pendingMusic;
    float fadeSpeed = 1f;

    void Awake() {
        if (ins != null && ins != this) {
            return;
        }
        ins = this;
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
        musicSource.volume = musicVolume;
        soundSource = gameObject.AddComponent<AudioSource>();
        soundSource.volume = soundVolume;
        loopSoundSource = gameObject.AddComponent<AudioSource>();
        loopSoundSource.loop = true;
        loopSoundSource.volume = soundVolume;
    }

    //the music volume moves toward its target: silent while muted or while fading out for a transition
    void Update() {
        if (musicSource == null) {
            return;
        }
        // While a clip is pending the target is 0, so the old music fades fully out before the
        // switch.
        float target = (isMuteMusic || pendingMusic != null) ? 0f : musicVolume;
        // Unscaled time keeps fades running even when Time.timeScale is 0.
        float step = fadeSpeed * Time.unscaledDeltaTime;
        float volume = musicSource.volume;
        if (volume < target) {
            volume = (volume + step < target) ? volume + step : target;
        }
        else if (volume > target) {
            volume = (volume - step > target) ? volume - step : target;
        }
        musicSource.volume = volume;
        if (pendingMusic != null && volume <= 0f) {
            // The new clip starts at volume 0. pendingMusic is now null, so the next frames raise
            // it to musicVolume.
            StartMusic(pendingMusic, true, 0f);
        }
    }

    AudioClip GetClip(string clipName) {
        return ResourceLoader.Ins.Load<AudioClip>(soundFolder + clipName, true);
    }

    void StartMusic(AudioClip clip, bool loop, float volume) {
        pendingMusic = null;
        currentMusic = clip;
        musicSource.Stop();
        musicSource.clip = clip;
        musicSource.loop = loop;
        musicSource.volume = volume;
        musicSource.Play();
    }

    public void playSound(string soundName, bool loop = false, bool stopOtherSounds = false) {
        if (isMuteSound) {
            return;
        }
        AudioClip clip = GetClip(soundName);
        if (clip == null) {
            return;
        }
        if (stopOtherSounds) {
            soundSource.Stop();
            loopSoundSource.Stop();
        }
        if (loop) {
            // Only one looping effect plays at a time, and a new loop replaces the old one.
            loopSoundSource.Stop();
            loopSoundSource.clip = clip;
            loopSoundSource.Play();
        }
        else {
            // PlayOneShot lets several effects overlap on this one source.
            soundSource.PlayOneShot(clip);
        }
    }

    public void playMusic(string musicName, bool loop = true) {
        AudioClip clip = GetClip(musicName);
        if (clip == null) {
            return;
        }
        StartMusic(clip, loop, isMuteMusic ? 0f : musicVolume);
    }

    public void TransitionToMusic(string musicName, float sec = 2f) {
        TransitionToMusic(GetClip(musicName), sec);
    }

    //fades the current music out in the first half of sec, the new one in during the second half
    public void TransitionToMusic(AudioClip clip, float sec) {
        if (clip == null || clip == currentMusic) {
            return;
        }
        // For sec 2, half is 1 and fadeSpeed is musicVolume per second: 1 s down, then 1 s up. A
        // sec of 0.02 or less gives 0.01 s halves.
        float half = sec > 0.02f ? sec / 2f : 0.01f;
        fadeSpeed = musicVolume / half;
        // With nothing playing there is nothing to fade out, so the new clip starts at once at
        // volume 0 and fades in.
        if (musicSource.clip == null || currentMusic == null) {
            StartMusic(clip, true, 0f);
            return;
        }
        // currentMusic is set now, so calling again with the same clip during the fade-out returns
        // at the top.
        currentMusic = clip;
        pendingMusic = clip;
    }

    public void StopMusic() {
        pendingMusic = null;
        currentMusic = null;
        musicSource.Stop();
    }

    public void muteMusic(bool mute, bool silenceInstantly = false) {
        isMuteMusic = mute;
        // A muteFadeSec of 0 or less gives 1000 per second. The new speed also applies to any
        // transition still under way.
        fadeSpeed = muteFadeSec > 0f ? musicVolume / muteFadeSec : 1000f;
        if (mute && silenceInstantly) {
            musicSource.volume = 0f;
        }
    }

    public void muteSound(bool mute) {
        isMuteSound = mute;
        // Effect volumes change at once, and playSound skips new sounds while muted.
        soundSource.volume = mute ? 0f : soundVolume;
        loopSoundSource.volume = mute ? 0f : soundVolume;
    }

    public bool getIsMuteMusic() {
        return isMuteMusic;
    }

    public AudioClip GetCurrentMusic() {
        return currentMusic;
    }
}
