/*
 * Holds serializable mission data: MissionInfo pairs a quest type with a target count and rewards,
 * while CurrentMission tracks a count and a flag for one type.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionInfo
{
    public string Name;
    public TypeQuest Type;
    public int NumberNeeded;
    public int RewardGold;
    public int RewardGem;
    public int RewardFuel;
}

[Serializable]
public class CurrentMission
{
    public TypeQuest Type;
    public int Current = 0;
    public bool WasGet = false;

    public CurrentMission()
    {
        WasGet = false;
    }

    public CurrentMission(TypeQuest type)
    {
        Type = type;
        WasGet = false;
    }
}
