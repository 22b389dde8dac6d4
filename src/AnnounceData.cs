using System;
using UnityEngine;

/// <summary>
/// An announcement waiting in PopupAnnounce's queue: a reward notice, or a "not enough" notice
/// with the currency that is short.
/// </summary>
[Serializable]
public class AnnounceData
{
    public string Main;
    public string Description;
    public Sprite Sprite;
    public int Number;
    public TypeReward TypeLose;
}
