/*
 * Exercises an enemy's life in the game scene, from spawn to leaving. One test spawns a pooled
 * enemy and gives it HP from the enemies table. It then hits the enemy through its hit box until
 * it dies. The other test lets a rock fall past the ship and off the screen. Both register killed
 * and die listeners, so a kill can be told apart from a plain exit. Each ends by running the host
 * and checking that no exception was logged.
 */
using System.Collections.Generic;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EnemyTests
    {
        [Fact]
        public void AnEnemyLosesHpToHitsAndDiesAtZeroRaisingItsListeners()
        {
            Scenes.StartGameScene();
            // Level 01 brings in enemy 0 ("Prefabs/Enemies/Enemy1").
            var prefab = Service<EnemiesPreloader>.Instance.GetEnemyById(0);
            var enemy = Singleton<EnemyPool>.Instance.Pool.Spawn(prefab).GetComponent<EnemyBase>();
            var data = Resources.Load<EnemiesData>("Datas/EnemiesData").Datas[0];
            // The factor 2f scales the table's Hp, as the assertion below expects data.Hp * 2 -
            // 50. For example, a table Hp of 100 starts the enemy at 200, and the first hit leaves
            // 150.
            enemy.InitHp(data, 2f);
            var calls = new List<string>();
            enemy.AddOnKilledListener(() => calls.Add("killed"));
            enemy.AddOnDieListener(() => calls.Add("die"));

            // What a player bullet touches: the enemy's "E" hit box.
            Assert.True(enemy.CompareTag("E"));
            var hitBox = enemy.GetComponent<EnemyTriggerDam>();
            hitBox.TakeDamage(50);
            Assert.Equal(data.Hp * 2f - 50, enemy.CurHp);
            // A hit that leaves HP above zero must raise neither listener.
            Assert.Empty(calls);

            // A hit for exactly the remaining HP brings it to zero. The killed listener must fire
            // before die, and the enemy's object ends up inactive.
            hitBox.TakeDamage(enemy.CurHp);
            Assert.Equal(new[] { "killed", "die" }, calls);
            Assert.False(enemy.gameObject.activeSelf);
            // Runs half a second more, so anything scheduled after the death runs before the
            // exception check.
            Host.Run(0.5f);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ARockCrossesTheScreenAndLeavesUnkilled()
        {
            Scenes.StartGameScene();
            var rock = Singleton<EnemyPool>.Instance.SpawnRandomRock(EnemyPool.RockType.Small).GetComponent<Rock>();
            // At 5 units a second from y 6, a straight fall reaches about y 1 after one second,
            // which is below the 2 asserted.
            rock.MoveSpeed = 5f;
            // Beside the ship and its line of fire.
            rock.transform.position = new Vector3(2.5f, 6f);
            // Given HP, but nothing shoots at it out here, so it can only leave by crossing the
            // screen.
            rock.InitRockHp(1f);
            bool killed = false, gone = false;
            rock.AddOnKilledListener(() => killed = true);
            rock.AddOnDieListener(() => gone = true);

            Host.Run(1f);
            Assert.True(rock.transform.position.y < 2f);
            Assert.False(gone);
            // Two more seconds carry it off the screen. That raises die without killed.
            Host.Run(2f);
            Assert.True(gone);
            Assert.False(killed);
            Assert.Empty(Host.Exceptions);
        }
    }
}
