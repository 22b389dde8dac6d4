using System.Collections;
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// Charges down at the player, comes back up, and fires a wide fan.
/// </summary>
public class Boss7 : Boss
{
    [SerializeField] private float _chargeDistance = 2.5f;

    protected override IEnumerator Pattern()
    {
        var start = transform.position;
        yield return MoveToX(DirectToPlayer(start).x + start.x);
        float time = _chargeDistance / Mathf.Max(_data.MoveSpeed * 2f, 0.1f);
        transform.DOMoveY(start.y - _chargeDistance, time).SetEase(Ease.InQuad).SetLoops(2, LoopType.Yoyo);
        yield return Yielders.Get(time * 2f);
        FireFan(ViewObj.position, Vector2.down, 7, 90f);
        yield return Yielders.Get(_data.FireRate);
    }
}
