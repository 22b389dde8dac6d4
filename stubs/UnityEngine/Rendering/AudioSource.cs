// Stands in for UnityEngine.AudioSource: no sound; it keeps its settings, whether it is playing,
// and the list of clips it was asked to play, in order.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private float _volume = 1f;
        [SerializeField] private bool _mute;
        [SerializeField] private bool _loop;
        private bool _isPlaying;
        private float _startTime;
        private readonly List<AudioClip> _played = new List<AudioClip>();

        public AudioClip clip { get { return _clip; } set { _clip = value; } }
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
        public bool mute { get { return _mute; } set { _mute = value; } }
        public bool loop { get { return _loop; } set { _loop = value; } }
        // A clip that is not looped stops by itself once its length has passed (a blank clip,
        // length 0, by the next frame).
        public bool isPlaying
        {
            get { return _isPlaying && _clip != null && (_loop || Time.time - _startTime <= _clip.length); }
        }

        // The clips played so far (Play and PlayOneShot), for whoever wants to check the sounds.
        public List<AudioClip> played { get { return _played; } }

        public void Play()
        {
            if (_clip == null) return;
            _isPlaying = true;
            _startTime = Time.time;
            _played.Add(_clip);
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) _played.Add(clip);
        }

        public void Stop() { _isPlaying = false; }
    }
}
