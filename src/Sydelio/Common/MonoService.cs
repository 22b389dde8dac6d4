using UnityEngine;

namespace Sydelio.Common
{
    /// <summary>
    /// MonoBehaviour singleton kept across scene loads: a MonoServiceDestroyOnLoad whose instance
    /// is not ended by the next scene. Instance is the one that woke first, the one found in the
    /// scene, or else a new GameObject named after T that carries it. A second instance destroys
    /// its own GameObject.
    /// </summary>
    public class MonoService<T> : MonoServiceDestroyOnLoad<T> where T : Component
    {
        protected override void Awake()
        {
            if (Instance == this)
            {
                DontDestroyOnLoad(gameObject);
            }
            base.Awake();
        }
    }
}
