/*
 * Keeps the player's progress for two lists of craft, ships and drones, and stores each list as
 * JSON under its own PlayerPrefs key. Each ShipDataInfor entry sits at the same index as the
 * matching entry in GameData's upgrade tables. LoadShips and LoadDrone read the saved JSON and pad
 * each list to the table size. While the one-time flag is still 0, they also remap saved levels by
 * combat power, and SaveChangeLvl sets that flag so the remap and ChangeAircraftPart stop running.
 * Purchase, unlock, upgrade, evolve and match-result methods change entries in place, and most of
 * them save right away.
 */
using Sydelio;
using Sydelio.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AircraftData
{
    /// <summary>
    /// Index i in each list matches index i in the upgrade tables. A Level below 0 marks a craft
    /// the player does not have yet, as in the entries padded in by the load methods, which start
    /// at -1.
    /// </summary>
    public List<ShipDataInfor> Ships = new List<ShipDataInfor>();
    public List<ShipDataInfor> Drones = new List<ShipDataInfor>();
    /// <summary>
    /// These are the PlayerPrefs keys. The two lists are stored as separate JSON strings, and the
    /// third key holds the one-time flag, read as 0 while unset, which gates the level remap and
    /// the part grant.
    /// </summary>
    string _shipData = "shipData";
    string _droneData = "droneData";
    string _isChangeLvl = "IsChangeLvlKey";
    public AircraftData()
    {
        Ships = new List<ShipDataInfor>();
        Drones = new List<ShipDataInfor>();
    }
    /// <summary>
    /// Fills both lists with default entries. Counts of zero or less leave them empty.
    /// </summary>
    public AircraftData(int numberShip, int numberDrone)
    {
        Ships = new List<ShipDataInfor>();
        Drones = new List<ShipDataInfor>();
        while (Ships.Count < numberShip)
        {
            Ships.Add(new ShipDataInfor());
        }
        while (Drones.Count < numberDrone)
        {
            Drones.Add(new ShipDataInfor());
        }
    }
    /// <summary>
    /// Once this sets the flag to 1, later loads skip ChangeShipLvl and ChangeDroneLvl, and
    /// ChangeAircraftPart does nothing. It therefore belongs after those have run.
    /// </summary>
    public void SaveChangeLvl()
    {
        if (PlayerPrefs.GetInt(_isChangeLvl) == 0)
        {
            PlayerPrefs.SetInt(_isChangeLvl, 1);
            PlayerPrefs.Save();
        }
    }
    public void LoadShips()
    {
        string json = PlayerPrefs.GetString(_shipData);
        // PlayerPrefs returns an empty string for a missing key, so on a first run the current
        // list is kept instead of being parsed.
        if (json != string.Empty)
        {
            Ships = JsonHelper.FromJson<ShipDataInfor>(json);

        }
        // Pads with locked entries (Level -1) when the upgrade table is longer than the saved
        // list, so the indexes stay aligned.
        while (Ships.Count < GameData.Instance.ShipsUpgradeData.Ships.Count)
        {
            Ships.Add(new ShipDataInfor() { Level = -1, VideoSeen = 0 });
        }
        if (PlayerPrefs.GetInt(_isChangeLvl) == 0)
        {
            ChangeShipLvl();
        }
        // After loading, the first ship is always owned at level 1 or higher, even on a fresh
        // save.
        if (Ships[0].Level <= 0)
        {
            Ships[0].Level = 1;
        }
    }
    public void SaveShip()
    {
        PlayerPrefs.SetString(_shipData, JsonHelper.ToJson(Ships));
    }
    public void LoadDrone()
    {
        string json = PlayerPrefs.GetString(_droneData);
        if (json != string.Empty)
        {
            Drones = JsonHelper.FromJson<ShipDataInfor>(json);

        }
        // Pads with locked drones so the indexes match the drone upgrade table.
        while (Drones.Count < GameData.Instance.DronesUpgradeData.Drones.Count)
        {
            Drones.Add(new ShipDataInfor() { Level = -1, VideoSeen = 0 });
        }
        if (PlayerPrefs.GetInt(_isChangeLvl) == 0)
        {
            ChangeDroneLvl();
        }
        // The first drone is always left owned at level 1 or higher.
        if (Drones[0].Level <= 0)
        {
            Drones[0].Level = 1;
        }
    }
    public void SaveDrone()
    {
        PlayerPrefs.SetString(_droneData, JsonHelper.ToJson(Drones));
    }
    /// <summary>
    /// Grants evolve items for every level already passed. For i from 0 up to CurrentLevel - 1,
    /// each level's EvolveShipNum and EvolveDroneNum are added to the craft at its evolve id, and
    /// then both lists are saved. With CurrentLevel 3, levels 0, 1 and 2 are checked.
    /// </summary>
    public void ChangeAircraftPart()
    {
        if (PlayerPrefs.GetInt(_isChangeLvl) == 0)
        {
            for (int i = 0; i < GameData.Instance.PlayerInfo.CurrentLevel; i++)
            {
                LevelData lvlData = Service<LevelService>.Instance.GetLvlById(i);
                if (lvlData.EvolveShipNum > 0)
                {
                    Ships[lvlData.EvolveShipId].EvolveItemNum += lvlData.EvolveShipNum;
                }
                if (lvlData.EvolveDroneNum > 0)
                {
                    Drones[lvlData.EvolveDroneId].EvolveItemNum += lvlData.EvolveDroneNum;
                }
            }
            SaveShip();
            SaveDrone();
        }
    }
    /// <summary>
    /// Converts each owned ship's saved level from the OldLevels table to the Levels table by
    /// matching combat power, then saves. For example, Level 3 reads OldLevels[2], say with power
    /// 150. If the new powers are 100, 140 and 160, the first one reaching 150 is at index 2, so
    /// Level becomes 3.
    /// </summary>
    private void ChangeShipLvl()
    {
        ShipsUpgradeData shipsUpgradeData = GameData.Instance.ShipsUpgradeData;
        for (int i = 0; i < Ships.Count; i++)
        {
            if (Ships[i].Level >= 0)
            {
                // Level 0 is clamped to index 0, so it maps the same way as level 1.
                int oldIndex = Ships[i].Level - 1;
                if (oldIndex < 0) oldIndex = 0;
                if (oldIndex >= 0)
                {
                    int oldPower = shipsUpgradeData.Ships[i].OldLevels[oldIndex].CombatPower;
                    // Takes the first new level whose combat power reaches the old one. If none
                    // reaches it, Level stays as it was.
                    for (int x = 0; x < shipsUpgradeData.Ships[i].Levels.Count; x++)
                    {
                        if (oldPower <= shipsUpgradeData.Ships[i].Levels[x].CombatPower)
                        {
                            Ships[i].Level = x + 1;
                            // Rank becomes y + 2 for the last evolve stage whose MaxLvl the new
                            // level exceeds. With MaxLvl values 10 and 20 and Level 15, Rank
                            // becomes 2 and the loop stops at 20. A level at or below the first
                            // MaxLvl leaves Rank unchanged.
                            for (int y = 0; y < shipsUpgradeData.Ships[i].EvolveDatas.Count; y++)
                            {
                                if (Ships[i].Level > shipsUpgradeData.Ships[i].EvolveDatas[y].MaxLvl)
                                {
                                    Ships[i].Rank = y + 2;
                                }
                                else
                                    break;
                            }
                            break;
                        }
                    }
                }
            }
        }
        SaveShip();
    }
    /// <summary>
    /// Uses the same remap as ChangeShipLvl, applied to the drone tables.
    /// </summary>
    private void ChangeDroneLvl()
    {
        DronesUpgradeData dronesUpgradeData = GameData.Instance.DronesUpgradeData;
        for (int i = 0; i < Drones.Count; i++)
        {
            if (Drones[i].Level >= 0)
            {
                int oldIndex = Drones[i].Level - 1;
                if (oldIndex < 0) oldIndex = 0;
                if (oldIndex >= 0)
                {
                    int oldPower = dronesUpgradeData.Drones[i].OldLevels[oldIndex].CombatPower;
                    for (int x = 0; x < dronesUpgradeData.Drones[i].Levels.Count; x++)
                    {
                        if (oldPower <= dronesUpgradeData.Drones[i].Levels[x].CombatPower)
                        {
                            Drones[i].Level = x + 1;
                            for (int y = 0; y < dronesUpgradeData.Drones[i].EvolveDatas.Count; y++)
                            {
                                if (Drones[i].Level > dronesUpgradeData.Drones[i].EvolveDatas[y].MaxLvl)
                                {
                                    Drones[i].Rank = y + 2;
                                }
                                else
                                    break;
                            }
                            break;
                        }
                    }
                }
            }
        }
        SaveDrone();
    }
    /// <summary>
    /// Copies only Level, Win and Fight from the server lists, index by index. Rank, EvolveItemNum
    /// and the other fields keep their local values. Both lists are saved afterwards.
    /// </summary>
    public void RestoreOnline(List<ShipDataInfor> ships, List<ShipDataInfor> drones)
    {
        for (int i = 0; i < ships.Count; i++)
        {
            Ships[i].Level = ships[i].Level;
            Ships[i].Win = ships[i].Win;
            Ships[i].Fight = ships[i].Fight;
        }
        for (int i = 0; i < drones.Count; i++)
        {
            Drones[i].Level = drones[i].Level;
            Drones[i].Win = drones[i].Win;
            Drones[i].Fight = drones[i].Fight;
        }
        SaveDrone();
        SaveShip();
    }
    /// <summary>
    /// Hands over the live list objects, not copies, so later changes made through this class also
    /// show in info.
    /// </summary>
    public void BackupDataOnline(ref PlayerServerInfo info)
    {
        info.Ships = Ships;
        info.Drones = Drones;
    }
    /// <summary>
    /// Credits the ship and drone that PlayerInfo records as in use.
    /// </summary>
    public void FinishGame(bool isWin = false)
    {
        PlayerInfo playerInfo = GameData.Instance.PlayerInfo;
        FinishGame(playerInfo.IndexShip, playerInfo.IndexDrone, isWin);
    }
    /// <summary>
    /// Indexes out of range are skipped. Nothing is saved here, so the counts persist only with the
    /// next SaveShip or SaveDrone.
    /// </summary>
    private void FinishGame(int shipUse, int droneUse, bool isWin)
    {
        if (shipUse < Ships.Count && shipUse >= 0)
        {
            Ships[shipUse].Win += isWin ? 1 : 0;
            Ships[shipUse].Fight++;
        }
        if (droneUse < Drones.Count && droneUse >= 0)
        {
            Drones[droneUse].Win += isWin ? 1 : 0;
            Drones[droneUse].Fight++;
        }
    }
    public float WinRateShip(int indexShip)
    {
        // A craft with no fights has won nothing yet: 0, as for an index out of range.
        if (indexShip < Ships.Count && indexShip >= 0 && Ships[indexShip].Fight > 0)
        {
            // The float cast avoids integer division: 3 wins in 4 fights give 0.75, not 0.
            return (float)Ships[indexShip].Win / Ships[indexShip].Fight;
        }
        return 0;
    }
    /// <summary>
    /// Unlocks every ship whose unlock level has been reached. Each one is set to level 1, and the
    /// method returns its name and icon for display.
    /// </summary>
    public List<Tuple<string, Sprite>> CheckShipUnlock(int currentLevel)
    {
        List<Tuple<string, Sprite>> ships = new List<Tuple<string, Sprite>>();
        ShipsUpgradeData shipsUpgradeData = GameData.Instance.ShipsUpgradeData;
        for (int i = 0; i < shipsUpgradeData.Ships.Count; i++)
        {
            // A LevelUnlock of -1 keeps a ship out of level-based unlocking. A Level of 0 also
            // counts as not yet unlocked.
            if (shipsUpgradeData.Ships[i].LevelUnlock <= currentLevel && Ships[i].Level <= 0 && shipsUpgradeData.Ships[i].LevelUnlock != -1)
            {
                ships.Add(new Tuple<string, Sprite>(shipsUpgradeData.Ships[i].Name, shipsUpgradeData.Ships[i].Icon));
                // Only a ship that was at -1 adds to the ship-count achievement, so one already at
                // 0 is not counted again.
                if (Ships[i].Level < 0) QuestController.Instance.AddAchievementProgress(QuestType.CountShip, -1, 1, true);
                Ships[i].Level = 1;
            }
        }
        // Saves only when something was unlocked.
        if (ships.Count > 0)
            SaveShip();
        return ships;
    }
    /// <summary>
    /// Works like CheckShipUnlock, for drones and the drone-count achievement.
    /// </summary>
    public List<Tuple<string, Sprite>> CheckDroneUnlock(int currentLevel)
    {
        List<Tuple<string, Sprite>> drones = new List<Tuple<string, Sprite>>();
        DronesUpgradeData drUpgradeData = GameData.Instance.DronesUpgradeData;
        for (int i = 0; i < drUpgradeData.Drones.Count; i++)
        {
            if (drUpgradeData.Drones[i].LevelUnlock <= currentLevel && Drones[i].Level <= 0 && drUpgradeData.Drones[i].LevelUnlock != -1)
            {
                drones.Add(new Tuple<string, Sprite>(drUpgradeData.Drones[i].Name, drUpgradeData.Drones[i].Icon));
                if (Drones[i].Level < 0) QuestController.Instance.AddAchievementProgress(QuestType.CountDrone, -1, 1, true);
                Drones[i].Level = 1;
            }
        }
        if (drones.Count > 0)
            SaveDrone();
        return drones;
    }

    /// <summary>
    /// Returns true for any valid index, even when the ship is already owned. Only a negative Level
    /// is raised to 1 and counted. Passing isSave as false lets a caller batch several changes and
    /// save once.
    /// </summary>
    public bool BuyShip(int shipIndex, bool isSave = true)
    {
        if (shipIndex >= Ships.Count || shipIndex < 0) return false;
        if (Ships[shipIndex].Level < 0)
        {
            Ships[shipIndex].Level = 1;
            //achievement
            QuestController.Instance.AddAchievementProgress(QuestType.CountShip, -1, 1, true);
        }
        if (isSave) SaveShip();
        return true;
    }
    /// <summary>
    /// Unlike BuyShip, always saves when the index is valid.
    /// </summary>
    public bool BuyDrone(int droneIndex)
    {
        if (droneIndex < Drones.Count && droneIndex >= 0)
        {
            if (Drones[droneIndex].Level < 0)
            {
                Drones[droneIndex].Level = 1;
                //achievement
                QuestController.Instance.AddAchievementProgress(QuestType.CountDrone, -1, 1, true);
            }

            SaveDrone();
            return true;
        }
        return false;
    }
    public bool IsShip(int index)
    {
        return index < Ships.Count && index >= 0;
    }
    public bool IsDrone(int index)
    {
        return index < Drones.Count && index >= 0;
    }
    /// <summary>
    /// Applies the same range check as IsShip and IsDrone to any list given.
    /// </summary>
    public bool IsAircraft(List<ShipDataInfor> LsInfor, int index)
    {
        return index < LsInfor.Count && index >= 0;
    }
    /// <summary>
    /// Returns true for any valid index, whether or not a level was added.
    /// </summary>
    public bool UpgradeShip(int shipIndex, int limitLevel, bool isSave = true)
    {
        if (!IsShip(shipIndex)) return false;
        if (Ships[shipIndex].Level < 0)
            QuestController.Instance.AddAchievementProgress(QuestType.CountShip, -1, 1, true);
        // The check is inclusive: with limitLevel 5, a ship at 5 still goes to 6. A ship at -1 is
        // counted as owned above and moves to 0 here, without mission progress.
        if (Ships[shipIndex].Level <= limitLevel)
        {
            if (Ships[shipIndex].Level >= 0)
                QuestController.Instance.AddMissionProgress(QuestType.UpgradeShip, -1, 1, true);
            Ships[shipIndex].Level += 1;
            // Reports the new level itself rather than a step of 1.
            QuestController.Instance.AddAchievementProgress(QuestType.UpgradeShip, -1, Ships[shipIndex].Level, false);
        }
        if (isSave) SaveShip();
        return true;
    }
    /// <summary>
    /// Follows the same rules as UpgradeShip, for drones.
    /// </summary>
    public bool UpgradeDrone(int droneIndex, int limitLevel, bool isSave = true)
    {
        if (!IsDrone(droneIndex)) return false;
        if (Drones[droneIndex].Level < 0)
            QuestController.Instance.AddAchievementProgress(QuestType.CountDrone, -1, 1, true);
        if (Drones[droneIndex].Level <= limitLevel)
        {
            if (Drones[droneIndex].Level >= 0)
                QuestController.Instance.AddMissionProgress(QuestType.UpgradeDrone, -1, 1, true);
            Drones[droneIndex].Level += 1;
            QuestController.Instance.AddAchievementProgress(QuestType.UpgradeDrone, -1, Drones[droneIndex].Level, false);
        }
        if (isSave) SaveDrone();
        return true;
    }
    /// <summary>
    /// Raises Rank by one and saves the matching list. An invalid index is ignored.
    /// </summary>
    public void EvolveAircraft(bool isShip, int index)
    {
        if (isShip)
        {
            if (!IsShip(index)) return;
            Ships[index].Rank += 1;
            SaveShip();
        }
        else
        {
            if (!IsDrone(index)) return;
            Drones[index].Rank += 1;
            SaveDrone();
        }
    }
    /// <summary>
    /// Returns the stored entry itself, so edits to it change the list and are written by the next
    /// save. Returns null for an index out of range.
    /// </summary>
    public ShipDataInfor GetAircraftInfor(bool isShip, int index)
    {
        if (isShip)
        {
            if (!IsShip(index)) return null;
            return Ships[index];
        }
        else
        {
            if (!IsDrone(index)) return null;
            return Drones[index];
        }
    }
    /// <summary>
    /// Subtracts number from the craft's evolve item count and saves the matching list.
    /// </summary>
    public void UseEvolveItem(bool isShip, int index, int number)
    {
        ShipDataInfor infor = GetAircraftInfor(isShip, index);
        infor.EvolveItemNum -= number;
        if (isShip)
        {
            SaveShip();
        }
        else
        {
            SaveDrone();
        }
    }
    /// <summary>
    /// Adds number to the craft's evolve item count and saves the matching list, the reverse of
    /// UseEvolveItem.
    /// </summary>
    public void AddAircraftPart(bool isShip, int index, int number)
    {
        ShipDataInfor infor = GetAircraftInfor(isShip, index);
        infor.EvolveItemNum += number;
        if (isShip)
        {
            SaveShip();
        }
        else
        {
            SaveDrone();
        }
    }
}
