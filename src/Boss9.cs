using System.Collections;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// Follows the player's x, then a quick burst of five at it.
/// </summary>
public class Boss9 : Boss
{
    protected override IEnumerator Pattern()
    {
        yield return MoveToX(transform.position.x + DirectToPlayer(transform.position).x);
        var direct = DirectToPlayer(ViewObj.position);
        for (int i = 0; i < 5; i++)
        {
            Fire(ViewObj.position, direct);
            yield return Yielders.Get(0.1f);
        }
        yield return Yielders.Get(_data.FireRate);
    }
}
