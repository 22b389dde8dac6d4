/*
 * Plays one Easy boss fight from start to finish. It wipes the saved prefs, resets the host, and
 * records the player's gems, gold and bad-box count. It then loads the game scene in boss mode and
 * kills the boss with one hit of its remaining health. Finally it checks the rewards, the next
 * stage's unlock and the win popup, all against the values read before the fight.
 */
using System.IO;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BossBattleFightTests
    {
        [Fact]
        public void ABossBeatenPaysItsRewardsAndUnlocksTheNext()
        {
            // The prefs file is deleted before Reload, so the reload starts from a new player and
            // nothing saved by other tests changes the counts below.
            File.Delete("PlayerPrefs.json");
            PlayerPrefs.Reload();
            Example.SceneTable.Register();
            Host.Reset();
            var player = MonoService<GameData>.Instance.PlayerInfo;
            // These are read before the fight so the asserts check changes rather than totals.
            // Treasures is indexed by the TreasureType value.
            int gem = player.Gem, gold = player.Gold;
            int bad = MonoService<GameData>.Instance.Inventory.Treasures[(int)TreasureType.Bad].num;
            // Easy stage 1: Boss1, 5 gems, 500 gold and a bad box, no skip.
            BossBattleLoader.SetMode(BossBattleLoader.BossBattleMode.Easy);
            Service<GamePlayState>.Instance.ModePlay = ModePlay.Boss;
            Host.LoadSceneNow("InGameScene");

            // The stage is announced, then the boss flies in and attacks.
            Host.Run(4f);
            var boss = Object.FindObjectOfType<Boss1>();
            Assert.NotNull(boss);
            Assert.True(boss.CanAttack);
            Assert.Equal(1500, boss.Hp);

            // Damage equal to CurHp brings the boss to zero in one call. The 3 seconds after it
            // let the death, the rewards and the win popup play out.
            boss.GetComponent<EnemyTriggerDam>().TakeDamage(boss.CurHp);
            Host.Run(3f);
            Assert.Equal(gem + 5, player.Gem);
            Assert.Equal(gold + 500, player.Gold);
            Assert.Equal(bad + 1, MonoService<GameData>.Instance.Inventory.Treasures[(int)TreasureType.Bad].num);
            // After stage 1 is won, GetLevelUnlocked reports 1 and the current boss key moves on
            // to 2.
            Assert.Equal(1, BossBattleLoader.GetLevelUnlocked());
            Assert.Equal(2, BossBattleLoader.CurrentBossKey);
            Assert.True(Host.FindPath("UIManager/PopupPage/_bossBattleWinPopup").activeInHierarchy);
            Assert.Empty(Host.Exceptions);
        }
    }
}
