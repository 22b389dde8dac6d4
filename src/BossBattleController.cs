/*
 * Runs a single boss fight in Boss mode. After showing the stage banner, it spawns a boss from the
 * enemy pool, applies that boss type's edit data, slides it down into place, and then either
 * starts its attack or offers a skip popup. The boss's death grants gems, gold and treasure, plays
 * a drop effect, shows the win popup, unlocks the next level and may store won-mode gifts in
 * PlayerPrefs. A player hit instead sets BossBattleLoader.IsOverMode and shows the game-over
 * popup, which also suppresses the win popup if the boss dies afterwards.
 */
using UnityEngine;
using Sydelio;
using Sydelio.Common;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System;

public class BossBattleController : Singleton<BossBattleController>
{
    #region BOSS_BATTLE
    public static bool IsBeginMode;
    [SerializeField]
    private DropGiftBBController _dropGift;
    /// <summary>
    /// Null until LoadBattleMode spawns the boss, which happens two seconds after StartGame, so
    /// OnPlayerHit and EndGame check it before use.
    /// </summary>
    private Transform _boss;
    #endregion

    [SerializeField]
    private ButtonAnimation wingame, undying;

    public const string IsWonModeKey = "IsWonMode";

    /// <summary>
    /// Downward offsets subtracted from the boss's target local Y in LoadBattleMode; boss types not
    /// given one there keep an offset of 0.
    /// </summary>
    private float diffPosY1 = 0.5f;
    private float diffPosY2 = 0.8f;
    private float diffPosY3 = 1.3f;

    /// <summary>
    /// Handler for the player's onPlayerHitBullet event: stops the boss from attacking and resets
    /// the play time before showing the game-over popup.
    /// </summary>
    private void OnPlayerHit()
    {
        if (_boss != null)
        {
            _boss.GetComponent<EnemyBase>().CanAttack = false;
        }

        //if boss loaded -> move to boss destroy
        BossBattlePlayInfo.PlayTime = 0; //Reset
        // Marks the run as lost so OnBossDieAndEffect skips the win popup if the boss dies after
        // this.
        BossBattleLoader.IsOverMode = true;

        EndGame(UIManager.Instance.PopupPage, false);
    }

    private void ShowBossInfo()
    {
        // The banner shows the stage being fought, one past the number cleared, e.g. 2 cleared of
        // 5 shows stage 3 of 5.
        EventDispatcher.Dispatch(new GameEvent.OnStartWave((BossBattleLoader.StagesCleared) + 1, BossBattleLoader.TotalStages, 0, ModePlay.Boss, WaveType.Boss));
    }

    public override void OnAwake()
    {
        // The controller only runs in Boss mode; in any other mode it deactivates itself before
        // subscribing to the player.
        if (Service<GamePlayState>.Instance.ModePlay != ModePlay.Boss)
        {
            gameObject.SetActive(false);
            return;
        }

        var player = FindObjectOfType<PlayerController>();
        if (player != null)
        {
            player.onPlayerHitBullet.AddListener(OnPlayerHit);
        }
    }

    #region BOSS_BATTLE_METHOD
    public void StartGame()
    {
        StartCoroutine(LoadBattleMode());
    }
    /// <summary>
    /// The boss is spawned only after a 2-second wait following the banner.
    /// </summary>
    public IEnumerator LoadBattleMode()
    {
        ShowBossInfo();
        int totalOfBossAlives = 0;

        yield return Yielders.Get(2);

        int currentBossKey = BossBattleLoader.CurrentBossKey;
        float bossDiffPosY = 0;

        _boss = Singleton<EnemyPool>
            .Instance
            .Pool
            .Spawn(Service<BossResouceLoader>.Instance.GetByIdBossBattle(currentBossKey))
            .transform;
        var bossComponent = _boss.GetComponent<Boss>();
        if (bossComponent is Boss1)
        {
            bossDiffPosY = diffPosY1;
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss1EData);
        }
        else if (bossComponent is Boss2)
        {
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss2EData);
        }
        else if (bossComponent is Boss3)
        {
            // Boss3 sits lowest of the presets: 1.3 + 0.5 gives an offset of 1.8.
            bossDiffPosY = diffPosY3 + 0.5f;
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss3EData);
        }
        else if (bossComponent is Boss4)
        {
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss4EData);
        }
        else if (bossComponent is Boss5)
        {
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss5EData);
        }
        else if (bossComponent is Boss6)
        {
            bossDiffPosY = diffPosY2;
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss6EData);
        }
        else if (bossComponent is Boss7)
        {
            bossDiffPosY = diffPosY2;
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss7EData);
        }
        else if (bossComponent is Boss8)
        {
            bossDiffPosY = diffPosY1;
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss8EData);
        }
        else if (bossComponent is Boss9)
        {
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss9EData);
        }
        else if (bossComponent is Boss10)
        {
            bossDiffPosY = diffPosY3;
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss10EData);
        }
        else if (bossComponent is Boss11)
        {
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss11EData);
        }

        _boss.position = new Vector3(0, 3.43f);
        // The boss starts at local Y 6 and the speed-based tween moves it at 2 units per second to
        // 4 minus the offset, e.g. Boss1 ends at 3.5 after 1.25 seconds and Boss3 at 2.2 after 1.9
        // seconds.
        _boss.transform.localPosition = Vector3.up * 6f;
        _boss.transform.DOLocalMoveY(4f - bossDiffPosY, 2)
            .SetSpeedBased()
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                // Attacking begins only once the entry move finishes; when the loader allows
                // skipping, the popup chooses between attacking after a one-second delay and
                // killing the boss outright with Die.
                if (BossBattleLoader.AllowSkipThisBoss())
                {
                    OnShowSkipPopup(
                        () =>
                        {
                            StartCoroutine(DelayStartAttackBoss());
                        },
                        () =>
                        {
                            _boss.GetComponent<EnemyBase>().Die(true, true);
                        });
                }
                else
                {
                    _boss.GetComponent<Boss>().StartAttack();
                }
            });

        // The HP bar and death listener are set up right after the tween starts, not when it
        // completes, so both are in place while the boss is still moving in.
        UIManager.Instance.GamePage.BossHpBar.InitHpBar(_boss.GetComponent<EnemyBase>().Hp);
        _boss.GetComponent<EnemyBase>().AddOnDieListener(OnBossDie);
    }

    private IEnumerator DelayStartAttackBoss()
    {
        yield return Yielders.Get(1);

        _boss.GetComponent<Boss>().StartAttack();
    }

    private void OnShowSkipPopup(UnityEngine.Events.UnityAction startAttackBeforeSkip, UnityEngine.Events.UnityAction destroyBoss)
    {
        UIManager.Instance.PopupPage.ShowSkipBossBattle(startAttackBeforeSkip, destroyBoss);
    }

    private void OnBossDie()
    {
        StartCoroutine(OnBossDieAndEffect());
    }
    /// <summary>
    /// Rewards are granted and saved before the 2-second wait for the drop effect; the won state,
    /// popup and level unlock follow after it.
    /// </summary>
    private IEnumerator OnBossDieAndEffect()
    {
        Tuple<int, int> giftInfo;
        Tuple<int, int> currencyInfo;
        ReceiveGift(out giftInfo, out currencyInfo);

        DropGiftEffect(giftInfo, currencyInfo);
        yield return Yielders.Get(2);

        PlayerController.Instance.SetPlayerWin();

        Singleton<EnemyBulletPool>.Instance.Pool.DespawnAll();
        MonoService<GameData>.Instance.SavePlayerInfo();

        //to hide item health
        EventDispatcher.Dispatch<GameEvent.OnEndWave>(false);

        // After a player hit IsOverMode is set, so a later boss death still adds rewards and
        // unlocks the level but shows no win popup.
        if (!BossBattleLoader.IsOverMode)
        {
            EndGame(UIManager.Instance.PopupPage, true);
        }

        // Unlocks the level after the highest one currently unlocked.
        BossBattleLoader.UnlockLevel(BossBattleLoader.GetLevelUnlocked() + 1);

        if (BossBattleLoader.IsCompletedMode)
        {
            BossBattlePlayInfo.PlayTime = 0; //Reset
            var giftsInWinMode = BossBattleLoader.GetGiftsInWinMode();
            if (giftsInWinMode.Count > 0)
            {
                // Only the first entry of the won-mode gift list and the list's length are stored,
                // as JSON under IsWonModeKey.
                PlayerPrefs.SetString(IsWonModeKey, JsonUtility.ToJson(new GiftWonModeInfo(true, giftsInWinMode[0], giftsInWinMode.Count)));
            }
        }
    }
    /// <summary>
    /// The drop shows either treasure or currency, never both: a gift with a non-zero kind and
    /// count takes priority, otherwise currency is shown if gems or gold is non-zero.
    /// </summary>
    private void DropGiftEffect(Tuple<int, int> giftInfo = null, Tuple<int, int> currency = null)
    {
        var playerTransform = PlayerController.Instance.transform;
        var dropGiftCtrl = Instantiate(_dropGift.gameObject).GetComponent<DropGiftBBController>();
        dropGiftCtrl.transform.position = _boss.position;
        if (giftInfo != null && giftInfo.Item1 != 0 && giftInfo.Item2 != 0)
        {
            dropGiftCtrl.DropGift(playerTransform, giftInfo.Item1, giftInfo.Item2, 0.2f, 1f, 100f, 1.3f);
        }
        else
        if ((currency != null && currency.Item1 != 0) || (currency != null && currency.Item2 != 0))
        {
            // Gold is passed in hundreds with integer division, e.g. 250 gold drops 2 and 99 gold
            // drops 0, while gems are passed unchanged.
            dropGiftCtrl.DropCurrency(playerTransform, currency.Item1, currency.Item2 / 100, 1f, 1f, 100f, 1.3f);
        }
    }

    private IEnumerator LoadGameScene()
    {
        yield return Yielders.Get(0.5f);

        Service<LoadingController>.Instance.LoadGamingScene();
    }

    /// <summary>
    /// Reloads the gaming scene after half a second, through LoadGameScene.
    /// </summary>
    public void NextBoss()
    {
        StartCoroutine(LoadGameScene());
    }
    /// <summary>
    /// Stops the boss's attack if one was spawned, then shows the win popup with this boss's gifts
    /// and currency or, on a loss, the game-over popup.
    /// </summary>
    public void EndGame(PopupPage popupPage, bool isOverBoss)
    {
        if (_boss != null)
        {
            _boss.GetComponent<Boss>().StopAttack();
        }

        var currentMode = BossBattleLoader.CurrentMode;
        var stagesCleared = BossBattleLoader.StagesCleared;
        var totalStages = BossBattleLoader.TotalStages;
        if (isOverBoss)
        {
            var currency = BossBattleLoader.GetCurrencyInABoss();
            var gifts = BossBattleLoader.GetGiftsInABoss();
            popupPage.ShowGameWinBossBattle(currentMode, gifts, currency.Item1, currency.Item2, totalStages, stagesCleared);
        }
        else
        {
            // The interstitial placement name carries the mode and boss key; the ad is skipped
            // when ads have been removed.
            string placement = string.Format("over_bossBattle_mode_{0}_bossKey{1}", BossBattleLoader.CurrentMode.ToString(), BossBattleLoader.CurrentBossKey);

            if(!GameData.IsRemoveAds)
                Ads.ShowInterstitial(placement, null, 0f, 0.05f);
            popupPage.ShowGameOverBossBattle(currentMode, totalStages, stagesCleared);
        }

    }
    /// <summary>
    /// Adds currency Item1 as gems and Item2 as gold, adds the three treasure counts as Bad, Normal
    /// and Good, and saves the inventory.
    /// </summary>
    private void ReceiveGift(out Tuple<int, int> gifInfo, out Tuple<int, int> currencyInfo)
    {
        var currency = BossBattleLoader.GetCurrencyInABoss();
        MonoService<GameData>.Instance.PlayerInfo.AddGem(currency.Item1);
        MonoService<GameData>.Instance.PlayerInfo.AddGold(currency.Item2);

        //gift
        var gifts = BossBattleLoader.GetGiftsCount();
        MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Bad, gifts.Item1);
        MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Normal, gifts.Item2);
        MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Good, gifts.Item3);
        MonoService<GameData>.Instance.Inventory.SaveData();

        // The reported gift is the first non-zero tier in Bad, Normal, Good order, with kind 1, 2
        // or 3; e.g. counts (0, 2, 5) report (2, 2) although all seven treasures were added. (0,
        // 0) means no gift and makes DropGiftEffect fall back to currency.
        if (gifts.Item1 > 0)
        {
            gifInfo = new Tuple<int, int>(1, gifts.Item1);
        }
        else if (gifts.Item2 > 0)
        {
            gifInfo = new Tuple<int, int>(2, gifts.Item2);
        }
        else if (gifts.Item3 > 0)
        {
            gifInfo = new Tuple<int, int>(3, gifts.Item3);
        }
        else
        {
            gifInfo = new Tuple<int, int>(0, 0);
        }
        currencyInfo = currency;
    }

    /// <summary>
    /// Uses the same kind codes as ReceiveGift: 1 Bad, 2 Normal, 3 Good. A count of zero or less
    /// returns without saving; any other kind adds nothing but still saves.
    /// </summary>
    public static void ReceiveGiftWinMode(int kindOfGift, int count)
    {
        if (count <= 0) return;

        if (kindOfGift == 1)
        {
            MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Bad, count);
        }
        else if (kindOfGift == 2)
        {
            MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Normal, count);
        }
        else if (kindOfGift == 3)
        {
            MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Good, count);
        }
        MonoService<GameData>.Instance.Inventory.SaveData();
    }
    #endregion
}
