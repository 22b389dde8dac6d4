/*
 * Collects every child particle system in Awake, including inactive ones, and turns each one's
 * object off, so the clouds start hidden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio {
    public class CloudHandler : MonoBehaviour {
        private List<ParticleSystem> clouds;
        private void Awake() {
            clouds = new List<ParticleSystem>(transform.GetComponentsInChildren<ParticleSystem>(true));
            foreach(var p in clouds) {
                p.gameObject.SetActive(false);
            }
        }
    }
}
