using DG.Tweening;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// What bullets, bombs and missiles hit: HP, death, and the listeners that the wave controllers
/// add each time the object is spawned (they are cleared when it dies).
/// </summary>
public abstract class EnemyBase : MonoBehaviour
{
    /// <summary>
    /// Its EnemyId: the row of EnemiesData and the number of its prefab (id 0 is
    /// "Prefabs/Enemies/Enemy1").
    /// </summary>
    public int Index;
    /// <summary>
    /// The part that is drawn; effects and drops come out where it is.
    /// </summary>
    public Transform ViewObj;
    [HideInInspector] public float Hp;
    [HideInInspector] public float CurHp;
    [HideInInspector] public bool CanAttack;
    /// <summary>
    /// The idle sequence that EnemyMoveHandler runs on this enemy; killed when it dies.
    /// </summary>
    [System.NonSerialized] public Sequence MySequence;

    [Header("Effects Prefab")]
    [SerializeField] protected GameObject _dieEffect;
    [SerializeField] protected ScoreController _scoreJump;
    [SerializeField] protected float _timeEffect = 1f;

    protected int _score;
    protected bool _isDead;
    protected Collider2D _collider;

    private readonly UnityEvent _onKilled = new UnityEvent();
    private readonly UnityEvent _onDie = new UnityEvent();

    protected virtual void Awake()
    {
        _collider = GetComponent<CircleCollider2D>();
    }

    protected virtual void OnEnable()
    {
        _isDead = false;
        if (_collider != null)
            _collider.enabled = true;
    }

    /// <summary>
    /// Runs when the object leaves the game, killed or not.
    /// </summary>
    public void AddOnDieListener(UnityAction action)
    {
        _onDie.AddListener(action);
    }

    /// <summary>
    /// Runs only when the player kills it, before the die listeners.
    /// </summary>
    public void AddOnKilledListener(UnityAction action)
    {
        _onKilled.AddListener(action);
    }

    public virtual void InitHp(EnemyData data, float hpScale)
    {
        _score = data.Score;
        SetHp(data.Hp * hpScale);
    }

    protected void SetHp(float hp)
    {
        Hp = hp;
        CurHp = hp;
        CanAttack = true;
    }

    /// <summary>
    /// isShowEffect: the blast is shown on the enemy itself (a bomb), not only where a bullet hit.
    /// </summary>
    public virtual void TakeDamage(float dam, bool isShowEffect = false)
    {
        if (_isDead || !gameObject.activeInHierarchy)
            return;

        CurHp -= dam;
        if (isShowEffect)
            ShowEffect(_dieEffect);
        OnHpChanged();
        if (CurHp <= 0)
        {
            CurHp = 0;
            Die(true);
        }
    }

    protected virtual void OnHpChanged()
    {
    }

    /// <summary>
    /// isKilled: killed by the player (effect, score number, killed listeners); otherwise it only
    /// leaves. isImmediately: gone at once, with no death animation (a skipped boss).
    /// </summary>
    public virtual void Die(bool isKilled, bool isImmediately = false)
    {
        if (_isDead)
            return;
        _isDead = true;
        CanAttack = false;
        if (_collider != null)
            _collider.enabled = false;
        transform.DOKill();
        if (MySequence != null)
        {
            MySequence.Kill();
            MySequence = null;
        }

        if (isKilled)
        {
            ShowEffect(_dieEffect);
            if (_scoreJump != null && _score > 0)
                Singleton<ScoreJumpPool>.Instance.Pool.Spawn(_scoreJump).ViewScore(ViewObj.position, _score);
            _onKilled.Invoke();
            if (EventInGame.OnEnemiesDie != null)
                EventInGame.OnEnemiesDie();
        }
        _onDie.Invoke();
        _onKilled.RemoveAllListeners();
        _onDie.RemoveAllListeners();

        Despawn();
    }

    protected virtual void Despawn()
    {
        Singleton<EnemyPool>.Instance.Pool.Despawn(transform);
    }

    protected void ShowEffect(GameObject effectPrefab)
    {
        if (effectPrefab == null)
            return;
        var effect = Singleton<EffectPool>.Instance.Pool.Spawn(effectPrefab, ViewObj.position, Quaternion.identity).transform;
        // The run may have been left meanwhile, taking the pool and the effect with it.
        DOVirtual.DelayedCall(_timeEffect, () => { if (effect != null) Singleton<EffectPool>.Instance.Pool.Despawn(effect); }, false);
    }
}
