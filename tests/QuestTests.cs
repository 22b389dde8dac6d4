/*
 * Checks QuestController's daily missions and achievements by making progress through GameData and
 * the controller's own calls, then reopening the menu to see what the save kept. Each test starts
 * a new player with Open(true), and later Open(false) calls rebuild the controller from that
 * player's save, so the test takes the controller again after each one.
 */
using System;
using System.IO;
using Sydelio.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class QuestTests
    {
        // The quest controller of the menu scene, over an empty PlayerPrefs file or over the save.
        private static QuestController Open(bool newPlayer)
        {
            Scenes.StartUI(newPlayer);
            return QuestController.Instance;
        }

        private static int MissionId(QuestController quests, QuestType type)
        {
            // FindIndex gives -1 when no mission has that type, and the tests index the progress
            // lists with it unchecked, so the type must exist in the mission data.
            return quests.MissionData.Mission.FindIndex(m => m.Type == type);
        }

        [Fact]
        public void DailyMissionCountsClaimsOnceAndResetsNextDay()
        {
            QuestController quests = Open(true);
            GameData data = MonoService<GameData>.Instance;
            int upgrade = MissionId(quests, QuestType.UpgradeShip);
            int checkin = MissionId(quests, QuestType.Checkin);
            // A fresh start has already counted the day's check-in once.
            Assert.Equal(1, quests.NewMissionProgress[checkin].Num);

            // This gold pays for two ship upgrades, and each successful Upgrade adds one to the
            // UpgradeShip count.
            data.PlayerInfo.Gold = 100000;
            Assert.True(data.Upgrade(EquipmentType.Ship, 0, true));
            Assert.True(data.Upgrade(EquipmentType.Ship, 0, true));
            Assert.Equal(2, quests.NewMissionProgress[upgrade].Num);

            quests.MissionClaim(upgrade);
            Assert.True(quests.NewMissionProgress[upgrade].IsDone);
            // A done mission counts no further, and stays done on the same day.
            quests.AddMissionProgress(QuestType.UpgradeShip);
            Assert.Equal(2, quests.NewMissionProgress[upgrade].Num);
            quests = Open(false);
            Assert.True(quests.NewMissionProgress[upgrade].IsDone);
            Assert.Equal(1, quests.NewMissionProgress[checkin].Num);

            // Moving the saved mission date back a day makes the next start treat today as a new
            // day: the done flags and counts reset, and the check-in is counted again at 1.
            PlayerPrefs.SetString("CurrentDateMission", DateTime.Today.AddDays(-1).ToShortDateString());
            quests = Open(false);
            Assert.False(quests.NewMissionProgress[upgrade].IsDone);
            Assert.Equal(0, quests.NewMissionProgress[upgrade].Num);
            Assert.Equal(1, quests.NewMissionProgress[checkin].Num);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AMissionOfTheFirstListPaysOnceAndItsClaimKeepsTheDay()
        {
            QuestController quests = Open(true);
            int checkin = MissionId(quests, QuestType.Checkin);
            // The check-in is claimed first so that, after the reopen at the end, its done flag
            // shows whether the day's missions were kept.
            quests.MissionClaim(checkin);
            // A mission of the first daily list, done, claimed by its type twice.
            quests.MissionData.Infos.Add(new MissionInfo { Type = TypeQuest.PlayGame, NumberNeeded = 1, RewardGold = 100 });
            // The added info and its progress entry share the type PlayGame, and Progress brings
            // it to its NumberNeeded of 1 before the two claims.
            quests.MissionProgress.Add(new CurrentMission(TypeQuest.PlayGame));
            quests.Progress(TypeQuest.PlayGame);
            PlayerInfo player = MonoService<GameData>.Instance.PlayerInfo;
            int gold = player.Gold;
            quests.GetRewardMission(TypeQuest.PlayGame, Vector2.zero);
            quests.GetRewardMission(TypeQuest.PlayGame, Vector2.zero);
            Assert.Equal(gold + 100, player.Gold);
            // The claim's save leaves today's date: the next start keeps the day's missions.
            quests = Open(false);
            Assert.True(quests.NewMissionProgress[checkin].IsDone);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AchievementTiersAreClaimedInTurn()
        {
            QuestController quests = Open(true);
            GameData data = MonoService<GameData>.Instance;
            int id = quests.AchievementData.Achievement.FindIndex(a => a.Type == QuestType.CountShip);
            QuestProgress ships = quests.AchievementProgress[id];
            // The first aircraft is owned from the start.
            Assert.Equal(1, ships.Num);

            data.PlayerInfo.Gold = 100000;
            Assert.True(data.Upgrade(EquipmentType.Ship, 1, true));
            // Upgrade with index 1 and true adds a second ship, raising the count from 1 to 2, and
            // the first claim lifts Lvl to 1 while a later tier still remains.
            Assert.Equal(2, ships.Num);
            quests.AchievementClaim(id);
            Assert.Equal(1, ships.Lvl);
            Assert.False(ships.IsDone);

            Assert.True(data.Upgrade(EquipmentType.Ship, 2, true));
            Assert.Equal(3, ships.Num);
            quests.AchievementClaim(id);
            Assert.True(ships.IsDone);

            // The reopen reads both claims and the done flag back from the save.
            quests = Open(false);
            Assert.Equal(2, quests.AchievementProgress[id].Lvl);
            Assert.True(quests.AchievementProgress[id].IsDone);
            Assert.Empty(Host.Exceptions);
        }
    }
}
