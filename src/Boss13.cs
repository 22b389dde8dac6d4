using System.Collections;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// A ring, then three fans at the player while it moves across.
/// </summary>
public class Boss13 : Boss
{
    protected override IEnumerator Pattern()
    {
        FireRing(ViewObj.position, 16);
        yield return Yielders.Get(_data.FireRate / 2f);
        StartCoroutine(MoveToX(-transform.position.x));
        for (int i = 0; i < 3; i++)
        {
            FireFan(ViewObj.position, DirectToPlayer(ViewObj.position), 3, 30f);
            yield return Yielders.Get(_data.FireRate / 2f);
        }
    }
}
