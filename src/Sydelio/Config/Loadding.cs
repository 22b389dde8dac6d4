using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Sydelio.Config
{
    /// <summary>
    /// The loading screen (Resources "Prefabs/Loading"), kept across scenes by LoadingController:
    /// it covers the screen while the next scene replaces the one underneath, then hides.
    /// </summary>
    public class Loadding : MonoBehaviour
    {
        /// <summary>
        /// Seconds the screen stays up after the new scene has loaded.
        /// </summary>
        [SerializeField] private float _hideDelay = 0.5f;

        public void LoadScene(string sceneName)
        {
            gameObject.SetActive(true);
            StartCoroutine(Load(sceneName));
        }

        private IEnumerator Load(string sceneName)
        {
            yield return SceneManager.LoadSceneAsync(sceneName);
            yield return new WaitForSeconds(_hideDelay);
            gameObject.SetActive(false);
        }
    }
}
