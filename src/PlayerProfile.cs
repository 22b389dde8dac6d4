/*
 * Serializable records: an in-app purchase pack with its items, price and percent, and a player's
 * basic profile.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PackItemIap
{
    public string Iap;
    public List<ItemGetIap> Packs;
    public float Price;
    public float Percent;
}

[Serializable]
public class PlayerProfile
{
    public bool IsVip;
    public string Name;
    public int AvatarID;
    public int FavoriteShipID;
}
