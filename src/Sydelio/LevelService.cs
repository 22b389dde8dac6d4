/*
 * Caches LevelData assets by zero-based id in a dictionary that OnAwake creates. GetById loads one
 * level on demand from a resource named after its one-based number, while LoadAllLevelData fills
 * the gaps from every asset in list order.
 */
namespace Sydelio
{
    using System.Collections.Generic;
    using Common;

    public class LevelService : Service<LevelService>
    {
        private const string ResourcePath = "Levels";

        public const string FullPath = "Assets/SpaceShooter/Resources/" + ResourcePath;

        public Dictionary<int, LevelData> LevelData;

        private LevelService()
        {
        }

        public Dictionary<int, LevelData> LoadAllLevelData()
        {
            var levelList = new List<LevelData>(ResourceLogger.LoadAll<LevelData>(ResourcePath));
            for (var i = 0; i < levelList.Count; i++)
            {
                // Ids already cached, for example by GetById, are kept rather than replaced.
                if (LevelData.ContainsKey(i)) continue;
                LevelData.Add(i, levelList[i]);
            }

            return LevelData;
        }

        public override void OnAwake()
        {
            LevelData = new Dictionary<int, LevelData>();
        }

        public LevelData GetById(int id)
        {
            if (!LevelData.ContainsKey(id))
            {
                // Id 0 loads "Levels/Level 01" and id 9 loads "Levels/Level 10".
                var lvlData = ResourceLogger.Load<LevelData>(ResourcePath + "/Level " + (id + 1).ToString("00"));
                if (lvlData != null)
                {
                    LevelData.Add(id, lvlData);
                }
            }

            // When no asset was found nothing was added, so this lookup throws
            // KeyNotFoundException.
            return LevelData[id];
        }

        public LevelData GetLvlById(int id)
        {
            // Loads afresh on each call without reading or filling the cache.
            return ResourceLogger.Load<LevelData>(ResourcePath + "/Level " + (id + 1).ToString("00"));
        }
    }
}
