/*
 * Keeps the LevelData assets found under the EndlessLevels Resources folder, loaded at Awake or on
 * Reload, and returns them by list position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio
{
    public class BattleModeControler : Common.MonoService<BattleModeControler>
    {
        public const string ResourcePath = "EndlessLevels";
        public const string FullPath = "Assets/SpaceShooter/Resources/" + ResourcePath;
        public List<LevelData> Levels;

        public void Reload()
        {
            Levels = new List<LevelData>(ResourceLogger.LoadAll<LevelData>(ResourcePath));
        }

        public override void OnAwake()
        {
            Reload();
        }

        /// <summary>
        /// id is a zero-based position in load order.
        /// </summary>
        public LevelData GetById(int id)
        {
            return Levels[id];
        }
    }
}
