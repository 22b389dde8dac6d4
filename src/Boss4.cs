using System.Collections;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// A ring of twelve bullets, then a move to a random side.
/// </summary>
public class Boss4 : Boss
{
    protected override IEnumerator Pattern()
    {
        FireRing(ViewObj.position, 12);
        yield return Yielders.Get(_data.FireRate);
        yield return MoveToX(Random.Range(-2f, 2f));
    }
}
