/*
 * Plays the looping music and one-shot effects under the player's saved switches. OnAwake fills
 * any clip left empty, sets up the music source and applies OnMusic, then listens for music
 * changes until destroyed. Effects go through PlaySoundEffect, which checks OnSound on every call.
 */
using System;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// Music and sound effects. OnMusic and OnSound are the player's settings, saved in PlayerPrefs;
/// effects are not played while sound is off.
/// </summary>
public class SoundController : MonoService<SoundController>
{
    [Serializable]
    public class Sound
    {
        public AudioClip Clip;
        public float Volume = 1f;
    }

    [SerializeField] private AudioSource _musicSource;
    [SerializeField] private AudioSource _soundSource;
    public AudioClip Music;
    public Sound Click = new Sound();
    public Sound OpenBox = new Sound();

    private const string MusicKey = "MusicOn";
    private const string SoundKey = "SoundOn";

    public bool OnMusic
    {
        // A missing key reads as 1, so both switches start on.
        get { return PlayerPrefs.GetInt(MusicKey, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(MusicKey, value ? 1 : 0);
            // Setting only saves; the music source changes through UpdateMusic, run on
            // GameEvent.OnMusicStateChanged.
            PlayerPrefs.Save();
        }
    }

    public bool OnSound
    {
        get { return PlayerPrefs.GetInt(SoundKey, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(SoundKey, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public override void OnAwake()
    {
        // The scene's clips; here they are the placeholders of Resources/Sounds.
        if (Music == null) Music = Resources.Load<AudioClip>("Sounds/Music");
        if (Click.Clip == null) Click.Clip = Resources.Load<AudioClip>("Sounds/Click");
        if (OpenBox.Clip == null) OpenBox.Clip = Resources.Load<AudioClip>("Sounds/OpenBox");
        _musicSource.loop = true;
        _musicSource.clip = Music;
        UpdateMusic();
        GameEvent.OnMusicStateChanged += UpdateMusic;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Unsubscribing keeps the event from reaching a destroyed controller.
        GameEvent.OnMusicStateChanged -= UpdateMusic;
    }

    private void UpdateMusic()
    {
        // With music off the source is muted and stopped; with it on, play starts only if not
        // already playing, so the track does not restart.
        _musicSource.mute = !OnMusic;
        if (OnMusic && !_musicSource.isPlaying)
        {
            _musicSource.Play();
        }
        else if (!OnMusic)
        {
            _musicSource.Stop();
        }
    }

    public static void PlaySoundEffect(AudioClip clip, float volume)
    {
        var sound = Instance;
        if (clip == null || !sound.OnSound)
        {
            return;
        }
        // PlayOneShot lets effects overlap on the one source.
        sound._soundSource.PlayOneShot(clip, volume);
    }

    public void RunClickSound()
    {
        PlaySoundEffect(Click.Clip, Click.Volume);
    }
}
