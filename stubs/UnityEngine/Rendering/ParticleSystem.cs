// Stands in for UnityEngine.ParticleSystem: no particles; keeps its main-module settings and
// whether it was played or stopped.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private float _duration = 5f;
        [SerializeField] private float _startLifetime = 5f;
        [SerializeField] private bool _loop = true;
        private bool _isPlaying;

        public bool isPlaying { get { return _isPlaying; } }

        // As in Unity, Play and Stop act on the child systems too.
        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            _isPlaying = true;
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p._isPlaying = true;
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            _isPlaying = false;
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p._isPlaying = false;
        }

        public MainModule main { get { return new MainModule(this); } }

        // As in Unity, a handle onto the system: setting a field through a copy changes the system.
        public struct MainModule
        {
            readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) { _system = system; }

            public float duration { get { return _system._duration; } set { _system._duration = value; } }
            public float startLifetimeMultiplier { get { return _system._startLifetime; } set { _system._startLifetime = value; } }
            public bool loop { get { return _system._loop; } set { _system._loop = value; } }
        }
    }
}
