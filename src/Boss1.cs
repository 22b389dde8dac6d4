using System.Collections;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// Three shots at the player, then a move across to the mirrored side.
/// </summary>
public class Boss1 : Boss
{
    protected override IEnumerator Pattern()
    {
        for (int i = 0; i < 3; i++)
        {
            Fire(ViewObj.position, DirectToPlayer(ViewObj.position));
            yield return Yielders.Get(_data.FireRate / 3f);
        }
        yield return MoveToX(-transform.position.x);
    }
}
