using System.Collections;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// Raises its shield when it is down, and fires at the player from behind it.
/// </summary>
public class Boss3 : Boss
{
    [SerializeField] private BossShield _shield;

    protected override void OnEnable()
    {
        base.OnEnable();
        _shield.Hide();
    }

    protected override IEnumerator Pattern()
    {
        if (!_shield.IsUp)
            _shield.Show();
        for (int i = 0; i < 2; i++)
        {
            FireFan(ViewObj.position, DirectToPlayer(ViewObj.position), 3, 20f);
            yield return Yielders.Get(_data.FireRate);
        }
    }

    public override void Die(bool isKilled, bool isImmediately = false)
    {
        _shield.Hide();
        base.Die(isKilled, isImmediately);
    }
}
