/*
 * Loads all GameObject prefabs under the Resources folder "Prefabs/Bosses" into a list on awake,
 * and hands them out by index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio
{
    public class BossResouceLoader : Common.Service<BossResouceLoader>
    {
        private const string ResourcePath = "Prefabs/Bosses";
        /// <summary>
        /// The same folder as an asset path; nothing in this class reads it.
        /// </summary>
        public const string FullPath = "Assets/SpaceShooter/Resources/Prefabs/Bosses";
        public List<GameObject> BossPrefabs;

        private BossResouceLoader() { }

        public List<GameObject> Reload()
        {
            BossPrefabs = new List<GameObject>(ResourceLogger.LoadAll<GameObject>(ResourcePath));
            return BossPrefabs;
        }

        public override void OnAwake()
        {
            Reload();
        }

        public GameObject GetById(int id)
        {
            return BossPrefabs[id];
        }

        public GameObject GetByIdBossBattle(int id)
        {
            // Boss battle ids start at 1, so id 1 returns the first loaded prefab and id 0 falls
            // outside the list.
            return BossPrefabs[id -1];
        }
    }
}
