/*
 * Controls the player's ship. Awake stores the singleton and subscribes to start, attack, stop and
 * revive events, and OnDestroy removes those subscriptions. Starting a game activates the object,
 * picks a ship from the children of _playerContainer, flies it in and sets the bullet level from a
 * consumed item. A tagged collider touching the ship runs PlayerHitBullet, which hides the ship
 * and after a delay either revives it with a life card or raises onPlayerHitBullet. Super mode is
 * counted down in Update, and a revive halves the bullet level and blinks the ship while it cannot
 * be hit.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using static GameEvent;

public class PlayerController : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so the most recently awakened controller is the one other code reaches.
    /// </summary>
    public static PlayerController Instance;
    /// <summary>
    /// Invulnerability flag: set by PlayerHitBullet and FadeUndead, toggled by Undead, and cleared
    /// in OnDisable and at the end of FadeUndead.
    /// </summary>
    [SerializeField] private bool _isUnDead;
    /// <summary>
    /// Seconds of super mode left, set by SetSuper and counted down in Update.
    /// </summary>
    float _timeSuper;
    int _playerBulletLevel = 1;
    public int PlayerBulletLevel {
        get { return _playerBulletLevel; }
        // Every assignment also pushes the level to the bullet level view, so UIManager.Instance
        // must exist first.
        set{
            _playerBulletLevel = value;
            UIManager.Instance.GamePage.BulletLevelView.SetLevel(_playerBulletLevel);
        }
    }
    [Header("Effects Prefab")]
    [SerializeField] private GameObject _dieEffect;
    [SerializeField] private GameObject _levelUpEffect;
    [SerializeField] private GameObject _powerEffect;
    [SerializeField] private GameObject _changeShipEffect;
    [SerializeField] private GameObject _bombEffect;
    [SerializeField] private GameObject _halloweenItemEffect;
    [SerializeField] private Transform _playerContainer;
    [Header("DRONE")]
    public Transform DronePosition;
    public DroneController DroneController;
    /// <summary>
    /// FadeUndead sets colors directly on these materials, and OnDisable sets them back to white so
    /// an interrupted blink does not leave the ship translucent.
    /// </summary>
    [SerializeField] private Material[]_playerMat;
    [HideInInspector] public bool IsSuper;
    /// <summary>
    /// While true, Update stops counting down, so super mode stays on until other code ends it.
    /// </summary>
    public bool IsCustomSuper;
    [HideInInspector] public PlayerAttack CurPlayer;
    [HideInInspector] public ButtonSkill[]ButtonSkillUse;
    #region UNITY_EVENT
    private void OnStartGame(OnStartGame onStartGame){
        gameObject.SetActive(true);
        // A shipId of -2 means the ship index stored in GamePlayState is used; any other value is
        // taken as a child index.
        ChangePlayer(onStartGame.shipId == -2 ? Service<GamePlayState>.Instance.CurPlayerIndex : onStartGame.shipId);
        MoveAppear();
        UseItem(onStartGame.itemId);
    }

    private void OnRevive(OnRevive eventParam) {
        MoveAppear();
        StartAttack();
    }

    private void OnStartAttack(OnStartAttack eventParam) {
        // Killing the tweens stops the MoveAppear fly-in so it does not fight the player's
        // movement.
        SetPlayerStartGame();
        transform.DOKill();
    }

    private void OnDestroy() {
        EventDispatcher.RemoveListener<OnStartAttack>(OnStartAttack);
        EventDispatcher.RemoveListener<OnStartGame>(OnStartGame);
        EventDispatcher.RemoveListener<OnStopGame>(OnStopGame);
        EventDispatcher.RemoveListener<OnRevive>(OnRevive);

    }

    private void OnStopGame(OnStopGame eventParam) {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// All ships are hidden before any ChangePlayer call, so only the chosen one is visible.
    /// </summary>
    private void Awake() {
        Instance = this;
        HideAllPlayers();
        EventDispatcher.AddListener<OnStartAttack>(OnStartAttack);
        EventDispatcher.AddListener<OnStartGame>(OnStartGame);
        EventDispatcher.AddListener<OnStopGame>(OnStopGame);
        EventDispatcher.AddListener<OnRevive>(OnRevive);
    }
    private void Update() {
        if (!IsSuper || IsCustomSuper) return;
        _timeSuper -= Time.deltaTime;
        if (_timeSuper <= 0) {
            IsSuper = false;
            CurPlayer.EndNewSuper();
        }
    }
    /// <summary>
    /// Also runs when PlayerHitBullet deactivates the object, so the invulnerability flag and super
    /// timer are reset at that point.
    /// </summary>
    private void OnDisable() {
        for (var i = 0; i < _playerMat.Length; i++) {
            _playerMat[i].color = Color.white;
        }
        _isUnDead = false;
        _timeSuper = 0;
    }
#endregion

    public void SetPlayerStartGame() {
        var playerMovement = GetComponent<PlayerMovement>();
        playerMovement.enabled = true;
        playerMovement.MaxMoveSpeed = GameConfig.Sensitive;
        // The ship may not be chosen yet, so attack is only started when one exists.
        if (CurPlayer != null){
            CurPlayer.StartAttack();
        }
    }

    /// <summary>
    /// Assumes CurPlayer is set; unlike SetPlayerStartGame there is no null check.
    /// </summary>
    public void StartAttack()
    {
        CurPlayer.StartAttack();
        DroneController.StartAttack();
    }

    public void SetPlayerWin() {
        Singleton<BulletPool>.Instance.Pool.DespawnAll();
        Singleton<EnemyBulletPool>.Instance.Pool.DespawnAll();
        this.GetComponent<PlayerMovement>().enabled = false;
        CurPlayer.StopAttack();
        DroneController.StopAttack();
        // Speed-based, so the ship climbs to y = 10 at 15 units per second.
        transform.DOMoveY(10, 15).SetSpeedBased(true).SetEase(Ease.Linear);
        StartCoroutine(ShowWinGamePopup());
    }

    IEnumerator ShowWinGamePopup(){
        // The win popup appears 2.5 seconds later, and only in Classic mode.
        yield return Yielders.Get(2.5f);
        if(Service<GamePlayState>.Instance.ModePlay == ModePlay.Classic)
            UIManager.Instance.PopupPage.CheckShowWin();
    }

    public void SetSuper() {
        IsSuper = true;
        CurPlayer.StartNewSuper();
        // The super time is read from the ship after StartNewSuper has run on it.
        _timeSuper = CurPlayer.GetSuperTime();
    }

    void HideAllPlayers() {
        foreach (Transform player in _playerContainer) {
            player.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// playerIndex is a child index of _playerContainer. The old ship stops firing and is hidden,
    /// and the new one fires at once only if the game is already starting.
    /// </summary>
    public void ChangePlayer(int playerIndex){
        if (CurPlayer != null){
            CurPlayer.StopAttack();
            CurPlayer.gameObject.SetActive(false);
        }
        CurPlayer = _playerContainer.GetChild(playerIndex).GetComponent<PlayerAttack>();
        if(Service<GamePlayState>.Instance.IsStarting)
            CurPlayer.StartAttack();
        CurPlayer.gameObject.SetActive(true);
    }
    public void PlayerHitBullet() {
        if (_isUnDead) return;

        _isUnDead = true;
        Singleton<BulletPool>.Instance.Pool.DespawnAll();
        Singleton<DroneBulletPool>.Instance.Pool.DespawnAll();
        Singleton<EffectPool>.Instance.Pool.Spawn(_dieEffect).transform.position = transform.position;
        // This delayed call is run by DOTween rather than by this GameObject, so it still fires
        // after the object is deactivated below.
        DOVirtual.DelayedCall(1.5f, ()=>{
            // A revive happens only when the current card is a Life card and LifeCard allows it.
            // Otherwise the death is reported through onPlayerHitBullet.
            if(MonoService<GameData>.Instance.GetInformationCard() != null && MonoService<GameData>.Instance.GetInformationCard().Name == CardType.Life && LifeCard.IsCanRevive()){
                LifeCard.UseLife();
                RevivePlayer();
                return;
            }
            onPlayerHitBullet.Invoke();
        });
        DroneController.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
    public void MoveAppear() {
        // The ship starts below the screen at y = -10 and moves to y = -4 at 5 units per second,
        // taking about 1.2 seconds.
        transform.position = new Vector3(0, -10f);
        DroneController.transform.position = transform.position;
        transform.DOMove(new Vector3(0, -4), 5f).SetSpeedBased();
    }
    void OnTriggerStay2D(Collider2D coll) {
        // Only colliders tagged E, R or B hurt the ship.
        if (coll.tag.Equals("E") || coll.tag.Equals("R") || coll.tag.Equals("B")) {
            if (!_isUnDead) {
                HitPlayer();
            }
        }
    }

    public void HitPlayer() {
        PlayerHitBullet();
    }

    public void RevivePlayer() {
        Time.timeScale = 1;
        // Odd levels are rounded up and then halved: 5 becomes 6 then 3, 3 becomes 2, 1 stays 1,
        // and 10 becomes 5.
        if(PlayerBulletLevel % 2 != 0 )
            PlayerBulletLevel++;
        PlayerBulletLevel /= 2;
        MoveAppear();
        gameObject.SetActive(true);
        StartCoroutine(FadeUndead());
        DroneController.gameObject.SetActive(true);
        EventDispatcher.Dispatch<OnRevive>();
    }

    IEnumerator FadeUndead() {
        _isUnDead = true;
        var timePerStep = 0.01f;
        var timeFade = 1.5f;
        var numberFade = 10;
        var minFade = 0.3f;
        // With these values speedFade is 0.7 × 2 × 10 × 0.01 / 1.5 ≈ 0.0933. Over 150 steps the
        // counter advances 14, and PingPong over 0.7 has a period of 1.4, so alpha makes 10 full
        // swings between 1 and 0.3. The counter starts at 0.7, so alpha starts at 1.
        var speedFade = (1 - minFade) * 2 * numberFade * timePerStep / timeFade;
        float timer = 0;
        var counter = 1 - minFade;
        var w = Yielders.Get(timePerStep);
        while (timer < timeFade) {
            counter += speedFade;
            var newColor = Color.white;
            newColor.a = Mathf.PingPong(counter, (1 - minFade)) + minFade;
            for (var i = 0; i < _playerMat.Length; i++) {
                _playerMat[i].color = newColor;
            }
            // timer counts nominal steps of 0.01, so the loop runs about 150 times, however long
            // each wait actually takes.
            timer += timePerStep;
            yield return w;
        }
        for (var i = 0; i < _playerMat.Length; i++) {
            _playerMat[i].color = Color.white;
        }
        _isUnDead = false;
    }

    public void UseItem(int itemUse) {
        var modePlay = Service<GamePlayState>.Instance.ModePlay;
        var isSuccess = false;
        if (modePlay != ModePlay.Boss) {
            isSuccess = MonoService<GameData>.Instance.PlayerInfo.UseItem(itemUse);
        }
        else if (modePlay == ModePlay.Boss) {
            // Boss mode increments the shared play counter. The first play calls UseItem plainly,
            // and later plays pass true.
            var bossPlayTime = ++BossBattlePlayInfo.PlayTime;
            if (bossPlayTime == 1)
                isSuccess = MonoService<GameData>.Instance.PlayerInfo.UseItem(itemUse);
            if (bossPlayTime > 1)
                isSuccess = MonoService<GameData>.Instance.PlayerInfo.UseItem(itemUse, true);
        }
        if (isSuccess) {
            // A consumed item maps to bullet level 3, 5 or 10. Any other item, or a failed use,
            // gives level 1.
            switch ((ItemType)itemUse) {
                case ItemType.DoubleBullet:
                    PlayerBulletLevel = 3;
                    break;
                case ItemType.TripleBullet:
                    PlayerBulletLevel = 5;
                    break;
                case ItemType.QuadBullet:
                    PlayerBulletLevel = 10;
                    break;
                default:
                    PlayerBulletLevel = 1;
                    break;
            }
        }
        else {
            PlayerBulletLevel = 1;
        }
    }

    /// <summary>
    /// Toggles invulnerability by hand and tints the button green when on and red when off.
    /// </summary>
    public void Undead(Image thisBtn) {
        if (_isUnDead) {
            _isUnDead = false;
            thisBtn.color = Color.red;
        }
        else {
            _isUnDead = true;
            thisBtn.color = Color.green;
        }
    }

    #region EFFECT

    public void ShowBombEffect() {
        // The bomb effect spawns at the world origin with no parent, unlike the other effects,
        // which follow the ship.
        Singleton<EffectPool>.Instance.Pool.Spawn(_bombEffect, Vector3.zero, Quaternion.identity);
    }

    public void ShowLevelUpEffect() {
        Singleton<EffectPool>.Instance.Pool.Spawn(_levelUpEffect, transform.position, Quaternion.identity, transform);
    }
    public void ShowPowerEffect() {
        Singleton<EffectPool>.Instance.Pool.Spawn(_powerEffect, transform.position, Quaternion.identity,
          transform);
    }
    public void ShowChangeShipEffect() {
        Singleton<EffectPool>.Instance.Pool.Spawn(_changeShipEffect, transform.position, Quaternion.identity,
          transform);
    }

    public void ShowCollectHalloweenEffect() {
        Singleton<EffectPool>.Instance.Pool.Spawn(_halloweenItemEffect, transform.position, Quaternion.identity,
          transform);
    }
    public void ThrowBomb() {
        // Nothing happens unless a Bomb item is actually consumed.
        if(MonoService<GameData>.Instance.PlayerInfo.UseItem(ItemType.Bomb)) {
            ShowBombEffect();
            Service<CameraService>.Instance.ShakeCamera();
            var containers = Singleton<EnemyPool>.Instance.Pool.GetContainer();
            foreach (var item in containers) {
                var spawned = item.Value.GetSpawnedEnumerable();
                foreach (var enemyObj in spawned) {
                    // Objects tagged G are handled as gift boxes, and every other pooled enemy
                    // takes 100 damage through EnemyBase.
                    if (!enemyObj.CompareTag("G")) {
                        enemyObj.GetComponent<EnemyBase>().TakeDamage(100, true);
                    }
                    else {
                        enemyObj.GetComponent<GiftBox>().OnHitBullet(100);
                    }
                }
            }
            // Enemy bullets are cleared after the damage pass.
            Singleton<EnemyBulletPool>.Instance.Pool.DespawnAll();
        }
    }
    #endregion
    /// <summary>
    /// Raised 1.5 seconds after a hit when no life card revives the ship.
    /// </summary>
    public UnityEvent onPlayerHitBullet = new UnityEvent();

    bool _previousThrowBomb;
}
