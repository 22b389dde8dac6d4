/*
 * Loads every LevelData asset under the ResourcePath resources folder into a list when the service
 * awakes, and serves levels by their list position.
 */
namespace Sydelio
{
    using System.Collections.Generic;
    using Common;
    
    public class EndlessLevelService : Service<EndlessLevelService>
    {
        public const string ResourcePath = "Halloween";
        
        public const string FullPath = "Assets/SpaceShooter/Resources/" + ResourcePath;

        public List<LevelData> Levels;

        private EndlessLevelService()
        {
        }

        public void Reload()
        {
            Levels = new List<LevelData>(ResourceLogger.LoadAll<LevelData>(ResourcePath));
        }

        public override void OnAwake()
        {
            Reload();
        }

        public LevelData GetById(int id)
        {
            // Indexes the list directly, so id must lie between 0 and Levels.Count - 1.
            return Levels[id];
        }
    }
}
