using System;

/// <summary>
/// What an evolve brings; the evolve panel's InforIcon is indexed by it.
/// </summary>
public enum EvolveInforType
{
    UpMaxLvl,
    UpStar,
    UpDamage,
    UpFireRate
}

[Serializable]
public class EvolveInfor
{
    public EvolveInforType Type;
}
