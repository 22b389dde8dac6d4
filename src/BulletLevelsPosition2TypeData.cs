using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bullet levels of a ship with two kinds of bullet: the normal one and a second, special one.
/// </summary>
[CreateAssetMenu(fileName = "BulletLevelsPosition2TypeData", menuName = "Datas/BulletLevelsPosition2TypeData")]
public class BulletLevelsPosition2TypeData : BulletLevelsPositionData
{
    public List<BulletRankInfor> BulletLvlByRank2Type = new List<BulletRankInfor>();
}
