using System.Collections;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// A cross of four bullets, then the same turned half-way (an X).
/// </summary>
public class Boss10 : Boss
{
    protected override IEnumerator Pattern()
    {
        FireRing(ViewObj.position, 4);
        yield return Yielders.Get(_data.FireRate / 2f);
        FireRing(ViewObj.position, 4, 45f);
        yield return Yielders.Get(_data.FireRate / 2f);
    }
}
