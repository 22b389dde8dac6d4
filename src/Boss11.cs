using System.Collections;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// Sweeps a line of shots from one side to the other, like a hose.
/// </summary>
public class Boss11 : Boss
{
    private bool _toRight;

    protected override IEnumerator Pattern()
    {
        for (int i = 0; i < 7; i++)
        {
            float angle = -45f + 15f * i;
            Fire(ViewObj.position, Quaternion.Euler(0f, 0f, _toRight ? angle : -angle) * Vector2.down);
            yield return Yielders.Get(_data.FireRate / 7f);
        }
        _toRight = !_toRight;
    }
}
