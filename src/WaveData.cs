using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One wave of a level. WaveType picks which part is played: Enemies on Paths, Boss, GiftBox or
/// Rock; the other parts stay unused.
/// </summary>
[Serializable]
public class WaveData
{
    public WaveType WaveType;

    // Enemy wave: the enemy grid (Enemies[Row].Rows[Coll]) and the paths that bring its cells in.
    public List<EnemyRowData> Enemies = new List<EnemyRowData>();
    public List<PathInfor> Paths = new List<PathInfor>();
    /// <summary>
    /// Enemies fly to their grid slot and stay there; otherwise they loop their path, or with
    /// DestroyOnFinish leave at its end.
    /// </summary>
    public bool IsTeam;
    public bool DestroyOnFinish;
    /// <summary>
    /// The enemies take no damage.
    /// </summary>
    public bool NoDam;
    public IdleType IdleType;
    /// <summary>
    /// Seconds of one idle move.
    /// </summary>
    public float TimeMove;
    /// <summary>
    /// Seconds between volleys of enemy bullets; 0 means the wave does not fire.
    /// </summary>
    public float FireRate;
    /// <summary>
    /// Dives at the player (team waves): every LoopTimeAttack seconds NumEnemyAttack enemies dive,
    /// DistanceTimeAttack seconds apart; 0 enemies means no dives.
    /// </summary>
    public int NumEnemyAttack;
    public float LoopTimeAttack;
    public float DistanceTimeAttack;
    public CombatDifficulty CombatDiff = new CombatDifficulty();
    public WaveItemData Items = new WaveItemData();

    public BossWaveData Boss = new BossWaveData();
    public GiftBoxWaveData GiftBox = new GiftBoxWaveData();
    /// <summary>
    /// HP of each gift box.
    /// </summary>
    public int Hp;
    public RockData Rock = new RockData();

    public bool UseWarning;
    public List<Vector3> WarningPositions = new List<Vector3>();
}

/// <summary>
/// One row of a wave's enemy grid; each entry is a column.
/// </summary>
[Serializable]
public class EnemyRowData
{
    public List<EnemyWaveData> Rows = new List<EnemyWaveData>();
}

[Serializable]
public class EnemyWaveData
{
    /// <summary>
    /// Enemy type, 0 for "Prefabs/Enemies/Enemy1"; -1 is an empty slot.
    /// </summary>
    public int EnemyId;
}

/// <summary>
/// A path of PathManager that brings in some cells of the grid, one enemy after another.
/// </summary>
[Serializable]
public class PathInfor
{
    /// <summary>
    /// Index in PathManager.Paths.
    /// </summary>
    public int Index;
    public bool FlipX;
    /// <summary>
    /// Added to every point of the path.
    /// </summary>
    public Vector2 Offset;
    public float MoveSpeed;
    /// <summary>
    /// Seconds before the first enemy of the path starts.
    /// </summary>
    public float DelayTime;
    /// <summary>
    /// Seconds between two enemies on the path.
    /// </summary>
    public float Distance;
    public List<Cell> Cells = new List<Cell>();
}

/// <summary>
/// How enemy fire grows harder: every TimeFireRate seconds the fire delay drops by
/// FireRateDecrease (and after TimeIncreaseNumberFire such steps one more enemy fires a volley);
/// every TimeEnemyAttack seconds the dive delay drops by EnemyAttackDecease.
/// </summary>
[Serializable]
public class CombatDifficulty
{
    public float TimeFireRate;
    public float FireRateDecrease;
    public bool IsIncreaseNumberFire;
    public int TimeIncreaseNumberFire;
    public float TimeEnemyAttack;
    public float EnemyAttackDecease;
}

/// <summary>
/// Items the wave's enemies drop, spread over the first NumEnemiesCanHaveItem kills (0: over all).
/// </summary>
[Serializable]
public class WaveItemData
{
    public int NumEnemiesCanHaveItem;
    public List<ItemDropData> List = new List<ItemDropData>();
}

[Serializable]
public class ItemDropData
{
    public ItemType Type;
    public int Num;
}

[Serializable]
public class BossWaveData
{
    /// <summary>
    /// From 1: boss 1 is the first prefab in Resources/Prefabs/Bosses.
    /// </summary>
    public int BossIndex;
}

[Serializable]
public class GiftBoxWaveData
{
    public int NumGiftBox;
    /// <summary>
    /// Seconds over which the boxes come, and the wave's length.
    /// </summary>
    public float Duration;
    public float Speed;
}

/// <summary>
/// A meteor shower: rocks of each size spread over Duration, from around StartPosition (Range to
/// each side) toward EndPosition.
/// </summary>
[Serializable]
public class RockData
{
    public int NumSmall;
    public int NumNormal;
    public int NumBig;
    public float Duration;
    public float Speed;
    public Vector3 StartPosition;
    public Vector3 EndPosition;
    public float Range;
}
