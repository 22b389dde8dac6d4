using System.Collections;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// A fan of five bullets downward, from one side and then the other.
/// </summary>
public class Boss2 : Boss
{
    protected override IEnumerator Pattern()
    {
        FireFan(ViewObj.position, Vector2.down, 5, 60f);
        yield return Yielders.Get(_data.FireRate);
        yield return MoveToX(transform.position.x > 0 ? -2f : 2f);
    }
}
