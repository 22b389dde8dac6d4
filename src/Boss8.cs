using System.Collections;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// A rain of bullets from random points along its wings.
/// </summary>
public class Boss8 : Boss
{
    [SerializeField] private float _wingSpan = 1.5f;

    protected override IEnumerator Pattern()
    {
        for (int i = 0; i < 6; i++)
        {
            Fire(ViewObj.position + Vector3.right * Random.Range(-_wingSpan, _wingSpan), Vector2.down);
            yield return Yielders.Get(_data.FireRate / 6f);
        }
        yield return Yielders.Get(_data.FireRate / 2f);
    }
}
