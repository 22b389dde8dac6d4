/*
 * Caches enemy prefabs by number and loads "Enemy" plus id+1 from Resources the first time each id
 * is requested.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio
{
    public class EnemyResouceLoader : Common.Service<EnemyResouceLoader>
    {
        public const string FullPath = "Assets/SpaceShooter/Resources/Prefabs/Enemies";
        public Dictionary<int, GameObject> id2GameObjects;
        
        private const string ResourcePath = "Prefabs/Enemies";
        private EnemyResouceLoader() { }

        public override void OnAwake()
        {
            id2GameObjects = new Dictionary<int, GameObject>();
        }

        public GameObject GetById(int id)
        {
            // The key is id+1, matching the prefab's file number: id 0 gives key 1 and loads
            // Enemy1.
            if (!id2GameObjects.TryGetValue(id + 1, out var resource))
            {
                resource = (ResourceLogger.Load<GameObject>("Prefabs/Enemies/Enemy" + (id + 1)));
                // Whatever the load returns is stored, so later requests for the same id skip
                // loading.
                id2GameObjects[id + 1] = resource;
            }
            return resource;
        }
    }
}
