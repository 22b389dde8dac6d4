using System.Collections;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// Two cannons, one each side, fire straight down while it crosses the screen.
/// </summary>
public class Boss6 : Boss
{
    [SerializeField] private float _cannonDistance = 1f;

    protected override IEnumerator Pattern()
    {
        StartCoroutine(MoveToX(transform.position.x > 0 ? -2f : 2f));
        for (int i = 0; i < 4; i++)
        {
            Fire(ViewObj.position + Vector3.left * _cannonDistance, Vector2.down);
            Fire(ViewObj.position + Vector3.right * _cannonDistance, Vector2.down);
            yield return Yielders.Get(_data.FireRate / 2f);
        }
    }
}
