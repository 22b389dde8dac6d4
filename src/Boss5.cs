using System.Collections;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// A spiral: rings of four that turn a little each shot.
/// </summary>
public class Boss5 : Boss
{
    private float _angle;

    protected override IEnumerator Pattern()
    {
        for (int i = 0; i < 8; i++)
        {
            FireRing(ViewObj.position, 4, _angle);
            _angle += 15f;
            yield return Yielders.Get(_data.FireRate / 4f);
        }
    }
}
