using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One bullet of a volley: where it leaves the gun, its angle, and its share of the ship's damage.
/// </summary>
[Serializable]
public class BulletPosInfor
{
    public Vector3 Offset;
    public Vector3 Angle;
    public float DamScale = 1;
    public float SpeedBullet = 12;
    public float SizeScale = 1;
    public Sprite BulletIcon;
}

/// <summary>
/// The volley of one bullet level and the time between two volleys.
/// </summary>
[Serializable]
public class BulletLevelPosInfor
{
    public float FireRate = 0.2f;
    public List<BulletPosInfor> Infors = new List<BulletPosInfor>();
}

/// <summary>
/// The volleys of one ship rank, indexed by bullet level; from some ranks on the super or the
/// bullet style changes.
/// </summary>
[Serializable]
public class BulletRankInfor
{
    public bool IsChangeSuper;
    public bool IsChangeBulletStyle;
    public List<BulletLevelPosInfor> LvlPosInfors = new List<BulletLevelPosInfor>();
}

[CreateAssetMenu(fileName = "BulletLevelsPositionData", menuName = "Datas/BulletLevelsPositionData")]
public class BulletLevelsPositionData : ScriptableObject
{
    public List<BulletRankInfor> BulletLvlByRank = new List<BulletRankInfor>();
}
