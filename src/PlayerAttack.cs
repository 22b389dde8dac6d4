/*
 * Drives each ship's firing. Update does nothing until StartAttack has run and stops again at
 * StopAttack. While attacking it runs the super hook whenever PlayerController.IsSuper is set,
 * keeps the max-power effect in step with it, and fires a volley once more than FireRate seconds
 * have passed. A volley is read from pattern data by ship rank and the player's bullet level, and
 * each volley rewrites FireRate, so the data paces the next shot. Subclasses change what is fired:
 * a laser, rockets kept in a list, bursts spread over time, or a second stream on its own timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;
/// <summary>
/// A ship under PlayerController's player container. While attacking it fires a volley every
/// FireRate seconds: the bullets of its rank and bullet level, from AttackTrans, with the damage of
/// its upgrade level. During the super (PlayerController.IsSuper) it runs NewSuper each frame and
/// its bullets hit harder.
/// </summary>
public class PlayerAttack : MonoBehaviour
{
    /// <summary>
    /// Indexes both the current aircraft's ship list and the upgrade data, so it selects this
    /// ship's rank, level and damage.
    /// </summary>
    public int PlayerIndex;
    /// <summary>
    /// Volley patterns, indexed first by rank minus one and then by bullet level.
    /// </summary>
    public BulletLevelsPositionData BulletLevelsPositionData;
    public GameObject BulletPrefab;
    public Transform AttackTrans;
    public GameObject EfxMaxPow;
    /// <summary>
    /// Read only through GetSuperTime; nothing in this class counts it down.
    /// </summary>
    [SerializeField]
    private float _superTime = 5;
    /// <summary>
    /// RatIncrease uses this multiplier while the super is on, so a 10-damage bullet becomes 15.
    /// </summary>
    [SerializeField]
    private float _superDamRate = 1.5f;
    [SerializeField]
    private float _tailPosY = 0.9f;

    /// <summary>
    /// Base damage set by StartAttack. Each bullet gets Damage × DamScale × RatIncrease.
    /// </summary>
    [HideInInspector]
    public float Damage;
    /// <summary>
    /// The 0.2 default holds only until the first volley overwrites it from the pattern data.
    /// </summary>
    [HideInInspector]
    public float FireRate = 0.2f;
    protected Transform Bullet;
    /// <summary>
    /// Cached in Start from BulletPrefab. Volleys spawn from it, so Start must run before the first
    /// shot.
    /// </summary>
    protected PoolContainer _container;
    /// <summary>
    /// Time.time of the last volley. It starts at 0, so the first volley fires as soon as Time.time
    /// exceeds FireRate.
    /// </summary>
    protected float _attackTime;
    protected bool IsAttacking;
    private Transform _tail;

    /// <summary>
    /// Always resolves to the PlayerController singleton, not to a component on this object.
    /// </summary>
    protected PlayerController Controller
    {
        get { return PlayerController.Instance; }
    }

    /// <summary>
    /// The player's bullet level, 1 to 10, indexes the rank's volleys straight.
    /// </summary>
    protected int BulletLevel
    {
        get { return Controller.PlayerBulletLevel; }
    }

    protected float RatIncrease
    {
        get { return Controller.IsSuper ? _superDamRate : 1; }
    }

    public virtual void Start()
    {
        _container = Singleton<BulletPool>.Instance.Pool.GetPoolContainer(BulletPrefab);
    }

    public virtual void OnEnable()
    {
        AddTailEffect(_tailPosY);
    }

    /// <summary>
    /// Clearing _tail after despawning keeps a second OnDisable from despawning the same effect
    /// twice.
    /// </summary>
    public virtual void OnDisable()
    {
        if (_tail)
        {
            Singleton<EffectPool>.Instance.Pool.Despawn(_tail);
            _tail = null;
        }
    }

    protected virtual void Update()
    {
        if (!IsAttacking)
        {
            return;
        }
        SuperAttack();
        // The XOR is true only when the effect's active state differs from IsSuper, so SetActive
        // runs just on a change.
        if (Controller.IsSuper ^ EfxMaxPow.activeSelf)
        {
            EfxMaxPow.SetActive(Controller.IsSuper);
        }
        // At FireRate 0.2, a volley at time 3.0 allows the next one only after 3.2.
        if (Time.time - _attackTime > FireRate)
        {
            _attackTime = Time.time;
            // The volley may set a new FireRate, which then governs the gap before the following
            // volley.
            AttackByButtlet();
            AddFireEffect(0);
        }
    }

    /// <summary>
    /// Takes the damage of the ship's upgrade level each time it starts, so upgrades count.
    /// </summary>
    public void StartAttack()
    {
        var ship = MonoService<GameData>.Instance.CurrentAircraftData.Ships[PlayerIndex];
        Damage = MonoService<GameData>.Instance.ShipsUpgradeData.Ships[PlayerIndex].GetBase(ship.Level).Dam;
        IsAttacking = true;
    }

    public void StopAttack()
    {
        // Also hides the max-power effect, since Update stops syncing it once IsAttacking is
        // false.
        IsAttacking = false;
        EfxMaxPow.SetActive(false);
    }

    public float GetSuperTime()
    {
        return _superTime;
    }

    protected void SuperAttack()
    {
        if (Controller.IsSuper)
        {
            NewSuper();
        }
    }

    /// <summary>
    /// Runs every attacking frame during the super. It is empty here, so ships that don't override
    /// it only keep firing volleys.
    /// </summary>
    protected virtual void NewSuper()
    {
    }

    /// <summary>
    /// Empty by default; Player1Attack uses this pair to show and hide its laser.
    /// </summary>
    public virtual void StartNewSuper()
    {
    }

    public virtual void EndNewSuper()
    {
    }

    /// <summary>
    /// time is passed by reference so that the caller's own field keeps the damage timer between
    /// calls.
    /// </summary>
    public virtual void AttackByLaser(ref float time)
    {
    }

    public virtual void AttackByButtlet()
    {
        AttackByButtlet(1);
    }

    /// <summary>
    /// rank turns the 1-based ship rank into an index, so rank 1 reads entry 0. That entry and
    /// BulletLevel give both the bullet list and the new FireRate. Each list entry spawns one
    /// pooled bullet at AttackTrans plus its offset, rotated by its Euler angle, moving at its
    /// speed, with size SizeScale × bulletScale.
    /// </summary>
    public virtual void AttackByButtlet(float bulletScale)
    {
        var rank = MonoService<GameData>.Instance.CurrentAircraftData.Ships[PlayerIndex].Rank - 1;
        var levels = BulletLevelsPositionData.BulletLvlByRank[rank].LvlPosInfors[BulletLevel].Infors;
        FireRate = BulletLevelsPositionData.BulletLvlByRank[rank].LvlPosInfors[BulletLevel].FireRate;
        for (int i = 0; i < levels.Count; i++)
        {
            Bullet = _container.Spawn().transform;
            Bullet.position = AttackTrans.position + levels[i].Offset;
            Bullet.rotation = Quaternion.Euler(levels[i].Angle);
            // With base 10, DamScale 0.8 and the super on (×1.5), the bullet deals 12.
            Bullet.GetComponent<PlayerBullet>().InitBullet(Damage * levels[i].DamScale * RatIncrease, PlayerIndex, levels[i].BulletIcon);
            Bullet.GetComponent<BulletMoveDirect>().SetDirect(Vector2.up, levels[i].SpeedBullet);
            Bullet.localScale = Vector3.one * levels[i].SizeScale * bulletScale;
        }
    }

    /// <summary>
    /// The muzzle flash, on the ship, deltaPos above it.
    /// </summary>
    protected virtual void AddFireEffect(float deltaPos)
    {
        // The prefab is picked by the ship's sibling index, not by PlayerIndex, so the ship order
        // under the parent must match GameConfig's lists.
        var effect = Singleton<EffectPool>.Instance.Pool.Spawn(GameConfig.Instance.PlayerFireEffects[transform.GetSiblingIndex()]).transform;
        // Parenting keeps the flash moving with the ship.
        effect.parent = transform;
        effect.position = transform.position + Vector3.up * deltaPos;
    }

    /// <summary>
    /// The engine flame, on the ship, posY below it.
    /// </summary>
    protected virtual void AddTailEffect(float posY)
    {
        _tail = Singleton<EffectPool>.Instance.Pool.Spawn(GameConfig.Instance.PlayerTailEffects[transform.GetSiblingIndex()]).transform;
        _tail.parent = transform;
        _tail.position = transform.position + Vector3.down * posY;
    }
}
/// <summary>
/// Adds a laser during the super. NewSuper calls AttackByLaser every attacking frame while the
/// ordinary volleys keep firing. The beam object is shown only if the rank's IsChangeSuper flag is
/// set.
/// </summary>
public class Player1Attack : PlayerAttack
{
    [Header("For laser")]
    [SerializeField]
    private LineRenderer _laser;
    [SerializeField]
    private LayerMask _layerEnemy;

    [SerializeField]
    private Transform _hitParticle;
    [SerializeField]
    private Transform _effectLaser;
    [SerializeField]
    private float _timeLaserEffect;

    [SerializeField]
    private float _dam;
    [SerializeField]
    private float _laserWidth;
    [SerializeField]
    private float _fireRate;
    private float _laserTime;
    private RaycastHit2D _hit;
    private float _timerEfx;
    public override void Start()
    {
        base.Start();
        // Pre-fills the bullet pool to 100 and this ship's hit-effect pool to 40.
        Singleton<BulletPool>.Instance.Pool.GetPoolContainer(BulletPrefab).EnsureCapacity(100);
        Singleton<EffectPool>.Instance.Pool.GetPoolContainer(GameConfig.Instance.PlayerBulletHitEffects[transform.GetSiblingIndex()]).EnsureCapacity(40);
    }
    /// <summary>
    /// Casts a thin box, 70% of the beam width across, 15 units up against the enemy layers. Damage
    /// is dealt at most once per FireRate. The beam length, hit sparks and beam effects update on
    /// every call.
    /// </summary>
    public override void AttackByLaser(ref float time)
    {
        Vector2 rootPos = _laser.transform.position;
        Vector2 boxSize = Vector2.zero;
        boxSize.y = 0.1f;
        _laser.startWidth = _laserWidth;
        boxSize.x = _laserWidth * 0.7f;
        _hit = Physics2D.BoxCast(rootPos, boxSize, 0, Vector2.up, 15, _layerEnemy);
        // FireRate is shared with Update's volley timer. After a laser tick it becomes _fireRate,
        // and it paces volleys too until the next volley reloads it from the pattern data.
        if (Time.time - time > FireRate)
        {
            time = Time.time;
            FireRate = _fireRate;
            if (_hit)
            {
                var triggerDam = _hit.transform.GetComponent<EnemyTriggerDam>();
                // When the collider has an EnemyTriggerDam, its EnemyBase is taken. If that is
                // empty, the gift-box branch is tried even for a trigger collider.
                var checkEnemy = triggerDam
                    ? triggerDam.EnemyBase
                    : _hit.transform.GetComponent<EnemyBase>();

                if (checkEnemy)
                {
                    if (triggerDam)
                    {
                        triggerDam.TakeDamage(_dam);
                    }
                    else
                    {
                        checkEnemy.TakeDamage(_dam);
                    }
                }
                else if (_hit.transform.CompareTag("G"))
                {
                    var checkGiftBox = _hit.transform.GetComponent<GiftBox>();
                    if (checkGiftBox)
                    {
                        checkGiftBox.OnHitBullet(_dam);
                    }
                }
            }
        }
        if (_hit)
        {
            // Point 1 is the beam's far end. It stops at the hit distance, or at 15 units (the
            // cast length) when nothing is hit.
            _laser.SetPosition(1, Vector3.up * _hit.distance);
            var hitPos = _hit.point;
            // Taking x from the laser root keeps the spark on the beam's centre line.
            hitPos.x = rootPos.x;
            // A spark is spawned on every call while something is hit, not only on damage ticks.
            Singleton<EffectPool>.Instance.Pool.Spawn(_hitParticle.transform).transform.position = hitPos;
        }
        else
        {
            _laser.SetPosition(1, Vector3.up * 15);
        }

        // Beam effects are laid along the beam at most once every _timeLaserEffect seconds.
        if (_timerEfx < Time.time - _timeLaserEffect)
        {
            _timerEfx = Time.time;
            if (_effectLaser)
            {
                // The last line point's y serves as the beam length. A beam of 5.0 places effects
                // at 1.1, 2.2, 3.3, 4.4 and 5.5 above the ship's y.
                var distance = _laser.GetPosition(_laser.positionCount - 1).y;

                var effectPos = (Vector2)transform.position;
                for (float i = 0; i < distance; i += 1.1f)
                {
                    effectPos.y += 1.1f;
                    Singleton<EffectPool>.Instance.Pool.Spawn(_effectLaser).transform.position = effectPos;
                }
            }
        }

    }
    protected override void NewSuper()
    {
        // Uses its own timer, _laserTime, separate from the volley timer.
        AttackByLaser(ref _laserTime);  
    }

    public override void StartNewSuper()
    {
        if (BulletLevelsPositionData.BulletLvlByRank[MonoService<GameData>.Instance.CurrentAircraftData.Ships[PlayerIndex].Rank - 1].IsChangeSuper)
        {
            _laser.gameObject.SetActive(true);

        }
    }
    public override void EndNewSuper()
    {
        _laser.gameObject.SetActive(false);
    }

}
/// <summary>
/// Player2Attack and Player3Attack keep the base volley and super behaviour unchanged.
/// </summary>
public class Player2Attack : PlayerAttack
{
    
}
public class Player3Attack : PlayerAttack
{
    
}
public class Player4Attack : PlayerAttack
{
    /// <summary>
    /// Entries are never removed in this class. A rocket that is already listed is not added again.
    /// </summary>
    public List<PlayerRocket> Rockets = new List<PlayerRocket>();
    private void AddNewRockets(PlayerRocket rocket)
    {
        // Exists compares by reference, which skips a rocket that is already in the list.
        if (!Rockets.Exists((item) => item == rocket))
        {
            Rockets.Add(rocket);
        }
    }
    public override void AttackByButtlet()
    {
        var rank = MonoService<GameData>.Instance.CurrentAircraftData.Ships[PlayerIndex].Rank - 1;
        var levels = BulletLevelsPositionData.BulletLvlByRank[rank].LvlPosInfors[BulletLevel].Infors;
        FireRate = BulletLevelsPositionData.BulletLvlByRank[rank].LvlPosInfors[BulletLevel].FireRate;
        for (int i = 0; i < levels.Count; i++)
        {
            Bullet = Singleton<BulletPool>.Instance.Pool.Spawn(BulletPrefab, AttackTrans.position + levels[i].Offset, Quaternion.Euler(levels[i].Angle)).transform;
            // Rocket damage is Damage × DamScale only; RatIncrease is not applied.
            Bullet.GetComponent<PlayerBullet>().InitBullet(Damage * levels[i].DamScale, PlayerIndex, levels[i].BulletIcon);
            // The speed goes both to the rocket and to the straight-line mover. Init runs after
            // position, rotation and scale are set.
            Bullet.GetComponent<PlayerRocket>().SetMoveSpeed(levels[i].SpeedBullet);
            Bullet.GetComponent<BulletMoveDirect>().SetDirect(Vector2.up, levels[i].SpeedBullet);
            Bullet.localScale = Vector3.one * levels[i].SizeScale;
            Bullet.GetComponent<PlayerRocket>().Init();
            AddNewRockets(Bullet.GetComponent<PlayerRocket>());
        }
    }
}
/// <summary>
/// Splits each volley into _numberTimeFire bursts, _eachStep seconds apart, and picks a random
/// bullet sprite for each shot.
/// </summary>
public class Player6Attack : PlayerAttack
{
    [Header("MODIFIED FIRE")]
    [SerializeField]
    private Sprite[] _Bullets;

    public Xft.XWeaponTrail Trail;

    [SerializeField]
    private TrailRenderer _leftRenderer;
    [SerializeField]
    private TrailRenderer _rightRenderer;

    [SerializeField]
    private float _eachStep = 0.1f;
    [SerializeField]
    private int _numberTimeFire = 3;
    /// <summary>
    /// Random.Range with ints excludes its max, so the default 2 makes each early burst fire
    /// exactly one bullet.
    /// </summary>
    [SerializeField]
    private int _maximumFire = 2;

    public override void OnEnable()
    {
        base.OnEnable();
        if (Trail && Trail.mMeshObj)
        {
            Trail.mMeshObj.gameObject.SetActive(true);
        }
    }
    public override void OnDisable()
    {
        base.OnDisable();
        if (Trail && Trail.mMeshObj)
        {
            Trail.mMeshObj.gameObject.SetActive(false);
        }
        _leftRenderer.Clear();
        _rightRenderer.Clear();
    }

    public override void AttackByButtlet()
    {
        // The bullets spawn over several frames after this returns, so FireRate is updated only
        // when the coroutine starts.
        StartCoroutine(Fire());
    }

    IEnumerator Fire()
    {
        var step = Yielders.Get(_eachStep);
        var rank = MonoService<GameData>.Instance.CurrentAircraftData.Ships[PlayerIndex].Rank - 1;
        var level = BulletLevelsPositionData.BulletLvlByRank[rank].LvlPosInfors[BulletLevel].Infors;
        FireRate = BulletLevelsPositionData.BulletLvlByRank[rank].LvlPosInfors[BulletLevel].FireRate;
        // Holds the pattern entries not yet fired. Each one is removed once used, so no entry
        // fires twice in a volley.
        var allIndex = new List<int>();
        for (var i = 0; i < level.Count; i++)
        {
            allIndex.Add(i);
        }

        for (var i = 0; i < _numberTimeFire; i++)
        {
            // Earlier bursts fire from 1 to _maximumFire - 1 entries; the last burst fires every
            // entry left. With 5 entries and the defaults, the bursts fire 1, 1, then 3.
            var number = (i != _numberTimeFire - 1) ? UnityEngine.Random.Range(1, _maximumFire) : allIndex.Count;
            for (var j = 0; j < number; j++)
            {
                // Ends a burst early when the pattern has fewer entries than the bursts ask for.
                if (allIndex.Count <= 0)
                {
                    break;
                }
                var randomIndex = UnityEngine.Random.Range(0, allIndex.Count);
                var index = allIndex[randomIndex];
                Bullet = Singleton<BulletPool>.Instance.Pool.Spawn(BulletPrefab, AttackTrans.position + level[index].Offset, Quaternion.Euler(level[index].Angle)).transform;
                // The sprite comes at random from _Bullets instead of the pattern's BulletIcon.
                Bullet.GetComponent<PlayerBullet>().InitBullet(Damage * level[index].DamScale * RatIncrease, PlayerIndex, _Bullets[UnityEngine.Random.Range(0, _Bullets.Length)]);
                Bullet.GetComponent<BulletMoveDirect>().SetDirect(Vector2.up, level[index].SpeedBullet);
                Bullet.localScale = Vector3.one * level[index].SizeScale;
                allIndex.RemoveAt(randomIndex);
            }
            // Waits after every burst, including the last.
            yield return step;
        }
    }

    protected override void AddFireEffect(float deltaPos)
    {
        // If the rank's IsChangeBulletStyle is set, it adds a single centred flash. Otherwise it
        // adds three, with the centre one deltaPos above the ship.
        if (BulletLevelsPositionData.BulletLvlByRank[MonoService<GameData>.Instance.CurrentAircraftData.Ships[PlayerIndex].Rank - 1].IsChangeBulletStyle)
        {
            base.AddFireEffect(deltaPos);
        }
        else
        {
            for (var i = 0; i < 3; i++)
            {
                var childTrans = Singleton<EffectPool>.Instance.Pool.Spawn(GameConfig.Instance.PlayerFireEffects[transform.GetSiblingIndex()]).transform;
                childTrans.parent = transform;
                if (i == 1)
                {
                    childTrans.transform.position = transform.position + Vector3.up * deltaPos;
                }
                else
                {
                    // Side effects i = 0 and i = 2 sit 0.5 left and right of the plane, 0.04 above
                    // it.
                    childTrans.transform.position = transform.position + new Vector3((i - 1) * 0.5f, 0.04f);
                }
            }
        }
    }
}
/// <summary>
/// Runs two streams on separate timers. The main bullets fire at 0.7 scale and pause during the
/// super; the special bullets keep firing through it.
/// </summary>
public class Player8Attack : PlayerAttack
{
    [Header("Special attack")]
    [SerializeField]
    private GameObject _specialBullet;
    /// <summary>
    /// Supplies both the main patterns (BulletLvlByRank) and the special ones
    /// (BulletLvlByRank2Type) for this ship.
    /// </summary>
    [SerializeField]
    private BulletLevelsPosition2TypeData _specialBulletData;
    /// <summary>
    /// Starts at 0, so the first special volley fires on the first attacking frame and then sets
    /// the real rate.
    /// </summary>
    private float _specialFireRate;
    private float _specialAtkTime;
    private PoolContainer _specialContainer;

    [SerializeField]
    private Color _defaultColor;
    [SerializeField]
    private Color _changedColor;


    public override void Start()
    {
        base.Start();
        _specialContainer = Singleton<BulletPool>.Instance.Pool.GetPoolContainer(_specialBullet);
    }
    /// <summary>
    /// Clears the controller's IsSuper after a one-second yield.
    /// </summary>
    IEnumerator TurnOffSuper()
    {
        yield return Yielders.Get(1f);
        PlayerController.Instance.IsSuper = false;
    }

    private void SpecialAttack()
    {
        var rank = MonoService<GameData>.Instance.CurrentAircraftData.Ships[PlayerIndex].Rank - 1;
        var levels = _specialBulletData.BulletLvlByRank2Type[rank].LvlPosInfors[BulletLevel].Infors;
        _specialFireRate = _specialBulletData.BulletLvlByRank2Type[rank].LvlPosInfors[BulletLevel].FireRate;
        for (int i = 0; i < levels.Count; i++)
        {
            var trans = _specialContainer.Spawn().transform;
            trans.position = AttackTrans.position + levels[i].Offset;
            trans.rotation = Quaternion.Euler(levels[i].Angle);
            trans.GetComponent<PlayerBullet>().InitBullet(Damage * levels[i].DamScale * RatIncrease, PlayerIndex);

            // Special bullets start at 0.2 × SizeScale. At bullet level 10 they tween to 0.5 ×
            // SizeScale over 0.2 seconds. Child 0 is switched off on every shot and back on only
            // at that level.
            float scale = 0.2f;
            trans.GetComponent<BulletMoveDirect>().SetDirect(Vector2.up, levels[i].SpeedBullet);
            trans.GetChild(0).gameObject.SetActive(false);
            trans.localScale = Vector3.one * levels[i].SizeScale * scale;
            // Rank indexes above 2, meaning rank 4 and up, use _changedColor.
            trans.GetComponent<SpriteRenderer>().color = rank > 2 ? _changedColor : _defaultColor;

            if (BulletLevel == 10)
            {
                scale = 0.5f;
                trans.GetChild(0).gameObject.SetActive(true);
                trans.DOScale(Vector3.one * levels[i].SizeScale * scale, 0.2f);
                trans.GetChild(0).DOScale(Vector3.one * levels[i].SizeScale * scale, 0.2f);
            }
        }
    }

    /// <summary>
    /// Ignores posY and always places the flame 1.1 below the ship.
    /// </summary>
    protected override void AddTailEffect(float posY)
    {
        base.AddTailEffect(1.1f);
    }
    /// <summary>
    /// Reads the main patterns from _specialBulletData rather than BulletLevelsPositionData. The
    /// base parameterless call lands here with the default 1.
    /// </summary>
    public override void AttackByButtlet(float bulletScale = 1f)
    {
        var rank = MonoService<GameData>.Instance.CurrentAircraftData.Ships[PlayerIndex].Rank - 1;
        var levels = _specialBulletData.BulletLvlByRank[rank].LvlPosInfors[BulletLevel].Infors;
        FireRate = _specialBulletData.BulletLvlByRank[rank].LvlPosInfors[BulletLevel].FireRate;
        for (int i = 0; i < levels.Count; i++)
        {
            Bullet = _container.Spawn().transform;
            Bullet.position = AttackTrans.position + levels[i].Offset;
            Bullet.rotation = Quaternion.Euler(levels[i].Angle);
            Bullet.GetComponent<PlayerBullet>().InitBullet(Damage * levels[i].DamScale * RatIncrease, PlayerIndex, levels[i].BulletIcon);
            Bullet.GetComponent<BulletMoveDirect>().SetDirect(Vector2.up, levels[i].SpeedBullet);
            Bullet.localScale = Vector3.one * levels[i].SizeScale * bulletScale;
        }
    }
    protected override void Update()
    {
        if (!IsAttacking)
        {
            return;
        }
        SuperAttack();

        if (PlayerController.Instance.IsSuper ^ EfxMaxPow.activeSelf)
        {
            EfxMaxPow.SetActive(PlayerController.Instance.IsSuper);
        }

        // Main volleys pause while the super is on; the special stream below doesn't check it.
        if (Time.time - _attackTime > FireRate && !PlayerController.Instance.IsSuper)
        {
            _attackTime = Time.time;
            AttackByButtlet(0.7f);
            // deltaPos -0.25 places the flash 0.25 below the ship, for both streams.
            AddFireEffect(-0.25f);
        }
        if (Time.time - _specialAtkTime > _specialFireRate)
        {
            _specialAtkTime = Time.time;
            SpecialAttack();
            AddFireEffect(-0.25f);
        }
    }
}
