using UnityEngine;

namespace Sydelio.Common
{
    /// <summary>
    /// MonoBehaviour singleton that belongs to its scene and ends with it; the next scene gets a
    /// new one. Instance is the one that woke first, the one found in the scene, or else a new
    /// GameObject named after T that carries it. A second instance destroys its own GameObject.
    /// </summary>
    public class MonoServiceDestroyOnLoad<T> : MonoBehaviour where T : Component
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        // Awake runs inside AddComponent and sets _instance itself.
                        var go = new GameObject(typeof(T).Name);
                        _instance = go.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
            }
            else if (_instance != this)
            {
                Destroy(gameObject);
                return;
            }
            OnAwake();
        }

        public virtual void OnAwake()
        {
        }

        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
