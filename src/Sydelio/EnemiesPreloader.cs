/*
 * Gathers the enemy prefabs the selected level needs. It walks every cell of every path in every
 * wave and reads the enemy data at that cell. It loads the prefab "Prefabs/Enemies/Enemy" plus
 * id+1 once per distinct id. GetEnemyById then searches these prefabs by their Enemy component's
 * Index.
 */
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;
using System;

namespace Sydelio
{
    public class EnemiesPreloader : Common.Service<EnemiesPreloader>
    {

        public List<GameObject> Enemies;
        public List<GameObject> Bosses;

        LevelData _currentLevel;
        private EnemiesPreloader()
        {
            
        }

        public override void OnAwake()
        {            
            Enemies = new List<GameObject>();
            Bosses = new List<GameObject>();
        }

        public  void GetAllEnemies()
        {
            Enemies.Clear();
            _currentLevel = Common.Service<LevelService>.Instance.GetById(Common.Service<GamePlayState>.Instance.CurrentLevelSelect);

            for (var i = 0; i < _currentLevel.Waves.Count; i++)
                for (var j = 0; j < _currentLevel.Waves[i].Paths.Count; j++)
                    foreach (var cell in _currentLevel.Waves[i].Paths[j].Cells)
                    {
                        // A cell's Row picks the enemy row and its Coll picks the entry within
                        // that row.
                        var eData = _currentLevel.Waves[i].Enemies[cell.Row].Rows[cell.Coll];
                        // An id of -1 marks a cell with no enemy.
                        if (eData.EnemyId == -1)
                            continue;
                        // The duplicate check matches a prefab's Enemy.Index against the data id,
                        // so skipping repeats depends on those two values being equal.
                        if (!Enemies.Exists(x => x.GetComponent<Enemy>().Index == eData.EnemyId))
                        {
                            Enemies.Add(ResourceLogger.Load<GameObject>("Prefabs/Enemies/Enemy" + (eData.EnemyId + 1)));
                        }
                    }
        }

        public GameObject GetEnemyById(int id)
        {
            // List.Find returns null when no loaded prefab has this Index.
            return Enemies.Find(x => x.GetComponent<Enemy>().Index == id);
        }
    }
}
