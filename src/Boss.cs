using System.Collections;
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// A boss: its values come from BossInfoData (or the boss battle's edit data); its HP shows on the
/// game page's HP bar. Once it has come in, StartAttack runs its pattern again and again while it
/// CanAttack. Each BossN is one pattern of moves and shots.
/// </summary>
public abstract class Boss : EnemyBase
{
    [HideInInspector] public WaveData BossWave;
    [SerializeField] protected BulletSlowDown _bullet;

    protected BossData _data = new BossData();
    private Coroutine _attack;

    public void AssignBossData(BossData data)
    {
        _data = data;
        _score = data.Score;
        SetHp(data.Hp);
    }

    /// <summary>
    /// A boss battle gives the boss its own values for the chosen difficulty.
    /// </summary>
    public void AssignVariableInBossBattle(BossData data)
    {
        AssignBossData(data);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Bullets pass by until it has come in and starts attacking.
        if (_collider != null)
            _collider.enabled = false;
    }

    public void StartAttack()
    {
        StopAttack();
        CanAttack = true;
        if (_collider != null)
            _collider.enabled = true;
        _attack = StartCoroutine(AttackLoop());
    }

    public void StopAttack()
    {
        CanAttack = false;
        if (_attack != null)
        {
            StopCoroutine(_attack);
            _attack = null;
        }
    }

    private IEnumerator AttackLoop()
    {
        while (true)
        {
            if (CanAttack)
                yield return Pattern();
            else
                yield return null;
        }
    }

    /// <summary>
    /// One round of the boss's moves and shots.
    /// </summary>
    protected abstract IEnumerator Pattern();

    protected override void OnHpChanged()
    {
        UIManager.Instance.GamePage.BossHpBar.UpdateHp(CurHp, Hp);
    }

    public override void Die(bool isKilled, bool isImmediately = false)
    {
        if (_isDead)
            return;
        StopAttack();
        if (isKilled)
            Service<GamePlayState>.Instance.AddInGameScore(_score);
        UIManager.Instance.GamePage.BossHpBar.Hide();
        if (!isImmediately)
        {
            // The wreck shakes for a moment before it goes.
            ViewObj.DOShakePosition(1f, 0.2f);
            DOVirtual.DelayedCall(1f, () => Singleton<EnemyPool>.Instance.Pool.Despawn(transform), false);
        }
        _isImmediately = isImmediately;
        base.Die(isKilled, isImmediately);
    }

    private bool _isImmediately;

    protected override void Despawn()
    {
        if (_isImmediately)
            base.Despawn();
    }

    #region SHOTS
    protected void Fire(Vector3 position, Vector2 direct)
    {
        var bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bullet, position, Quaternion.identity);
        bullet.SetSpeed(_data.BulletSpeed);
        bullet.SetDirect(direct);
    }

    protected Vector2 DirectToPlayer(Vector3 from)
    {
        if (PlayerController.Instance == null || !PlayerController.Instance.gameObject.activeInHierarchy)
            return Vector2.down;
        return PlayerController.Instance.transform.position - from;
    }

    /// <summary>
    /// count bullets spread evenly over spread degrees around direct.
    /// </summary>
    protected void FireFan(Vector3 position, Vector2 direct, int count, float spread)
    {
        float start = count > 1 ? -spread / 2f : 0f;
        float step = count > 1 ? spread / (count - 1) : 0f;
        for (int i = 0; i < count; i++)
        {
            Fire(position, Quaternion.Euler(0f, 0f, start + step * i) * direct);
        }
    }

    protected void FireRing(Vector3 position, int count, float offsetAngle = 0f)
    {
        for (int i = 0; i < count; i++)
        {
            Fire(position, Quaternion.Euler(0f, 0f, offsetAngle + 360f / count * i) * Vector2.down);
        }
    }

    /// <summary>
    /// Goes to x at the boss's move speed and waits until it is there.
    /// </summary>
    protected IEnumerator MoveToX(float x)
    {
        x = Mathf.Clamp(x, -GameConfig.Instance.BulletMoveRangX + 1f, GameConfig.Instance.BulletMoveRangX - 1f);
        float time = Mathf.Abs(x - transform.position.x) / Mathf.Max(_data.MoveSpeed, 0.1f);
        transform.DOMoveX(x, time).SetEase(Ease.InOutSine);
        yield return Yielders.Get(time);
    }
    #endregion
}
