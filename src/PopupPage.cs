using System.Collections.Generic;
using Analytic;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The in-game popups over the game page: the win popup, the game-over popup and the pause
/// popup. Popups of the other modes join here with their modes: the boss battle's skip, win and
/// game-over popups.
/// </summary>
public class PopupPage : PageBase
{
    [SerializeField] private GameWinPopup _winPopup;
    [SerializeField] private GameOverPopup _overPopup;
    [SerializeField] private GamePausePopup _pausePopup;
    [SerializeField] private SkipBossBattlePopup _skipBossBattlePopup;
    [SerializeField] private BossBattleResultPopup _bossBattleWinPopup;
    [SerializeField] private BossBattleResultPopup _bossBattleOverPopup;
    [SerializeField] private EndlessEndgamePopup _endlessPopup;
    [SerializeField] private HalloweenEndgamePopup _halloweenPopup;

    private bool _isWin;
    // For the level's end in the analytics log: the wave reached, a revive, and the bombs held
    // at the start (the ones used are counted from them).
    private int _wave;
    private bool _isRevived;
    private int _bombs;

    public override void Awake()
    {
        base.Awake();
        _bombs = MonoService<GameData>.Instance.PlayerInfo.GetNumberItem(PlayerItemIndex.BOMB);
        EventDispatcher.AddListener<GameEvent.OnStartWave>(OnStartWave);
        EventDispatcher.AddListener<GameEvent.OnRevive>(OnRevive);
        _winPopup.OnContinueClick = BackToMenu;
        _overPopup.OnQuitClick = BackToMenu;
        _pausePopup.OnResumeClick = Resume;
        _bossBattleWinPopup.OnNextClick = NextBoss;
        _bossBattleWinPopup.OnHomeClick = BackToBossBattle;
        _bossBattleOverPopup.OnHomeClick = BackToMenu;
        _endlessPopup.gameObject.SetActive(false);
        _endlessPopup.OnClaimClick = ClaimEndless;
        _endlessPopup.OnNoClick = ShowGamePausePopup;
        _pausePopup.OnQuitClick = QuitFromPause;
        _halloweenPopup.gameObject.SetActive(false);
        _halloweenPopup.OnClaimClick = ClaimHalloween;
    }

    /// <summary>
    /// The level is won: its rewards are given and saved now, and the popup shows when the ship
    /// has flown off (CheckShowWin).
    /// </summary>
    public void ShowGameWinPopup()
    {
        _isWin = true;
        _winPopup.GiveRewards();
        LogLevelEnd(true);
    }

    public void CheckShowWin()
    {
        if (!_isWin) return;
        ShowOnly(_winPopup.gameObject);
        _winPopup.Show();
    }

    /// <summary>
    /// The ship is lost and no card revived it. A trial's loss, as its win, is neither saved nor
    /// logged.
    /// </summary>
    public void CheckShowOver()
    {
        if (_isWin) return;
        EndRun(NormalModeControler.Instance);
        if (!Service<GamePlayState>.Instance.IsTry)
        {
            MonoService<GameData>.Instance.CurrentAircraftData.FinishGame();
            MonoService<GameData>.Instance.SavePlayerInfo();
            LogLevelEnd(false);
        }
        ShowOnly(_overPopup.gameObject);
        _overPopup.Show();
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener<GameEvent.OnStartWave>(OnStartWave);
        EventDispatcher.RemoveListener<GameEvent.OnRevive>(OnRevive);
    }

    private void OnStartWave(GameEvent.OnStartWave wave)
    {
        _wave = wave.currentWave + 1;
    }

    private void OnRevive()
    {
        _isRevived = true;
    }

    /// <summary>
    /// The campaign level's end goes to the analytics log: the play, and its result under
    /// FirebaseName's names (Finish for the first win of the level, Replay for a later one, Lose).
    /// </summary>
    private void LogLevelEnd(bool win)
    {
        var state = Service<GamePlayState>.Instance;
        var player = MonoService<GameData>.Instance.PlayerInfo;
        int level = state.CurrentLevelSelect;
        bool firstWin = win && !PrefData.TrackingFirstWin(level);
        if (firstWin) PrefData.TriggerFirstWin(level);
        Tracking.LogIngame(level, state.ModePlay, _wave, firstWin, win, _isRevived,
            state.ShipIndex == -2 ? state.CurPlayerIndex : state.ShipIndex, state.DroneIndex == -2 ? state.CurDroneIndex : state.DroneIndex,
            player.Card.Index, state.ItemUse, _bombs - player.GetNumberItem(PlayerItemIndex.BOMB));
        string result = !win ? FirebaseName.ParaLose : firstWin ? FirebaseName.ParaFinish : FirebaseName.ParaReplay;
        Events.Log(FirebaseName.CataloryNormal, Events.ParameterBuilder.Create().Add(result, level));
    }

    /// <summary>
    /// The ship is lost for good: the mode's run stops there (no more waves, nor the end that
    /// follows the last one) and the game stops with it.
    /// </summary>
    private void EndRun(MonoBehaviour run)
    {
        run.StopAllCoroutines();
        EventDispatcher.Dispatch<GameEvent.OnStopGame>();
    }

    /// <summary>
    /// isGameOver: the ship is lost and the run ends; otherwise the player asked to leave the run
    /// and is asked first.
    /// </summary>
    public void ShowEndlessPopup(bool isGameOver)
    {
        // No later round adds to what the popup shows and pays.
        if (isGameOver) EndRun(EndlessModeControler.Instance);
        ShowOnly(_endlessPopup.gameObject);
        _endlessPopup.gameObject.SetActive(true);
        if (isGameOver) _endlessPopup.GameOver();
        else _endlessPopup.MakeSure();
    }

    private void QuitFromPause()
    {
        if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless) ShowEndlessPopup(false);
        else BackToMenu();
    }

    /// <summary>
    /// The run's rewards were paid with the game over; the claim adds its score to the total,
    /// clears the backup and returns to the endless lobby.
    /// </summary>
    private void ClaimEndless()
    {
        BackupData data = MonoService<GameData>.Instance.BackupData;
        MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.TotalScore += data.EndlessScore;
        MonoService<GameData>.Instance.PlayerInfo.SaveData();
        data.ClearEndless();
        UIManager.ActionLoadPage = () =>
        {
            UIManager.Instance.StartPage.HidePageNonAction();
            UIManager.Instance.EndlessPage.ShowPage();
        };
        BackToMenu();
    }

    /// <summary>
    /// The ship is lost: the popup adds the run's pumpkins to the inventory as it opens.
    /// </summary>
    public void ShowHalloweenPopup()
    {
        ShowOnly(_halloweenPopup.gameObject);
        _halloweenPopup.gameObject.SetActive(true);
    }

    private void ClaimHalloween()
    {
        UIManager.ActionLoadPage = () =>
        {
            UIManager.Instance.HalloweenPage.ShowPage();
        };
        BackToMenu();
    }

    public void ShowGamePausePopup()
    {
        Time.timeScale = 0;
        ShowOnly(_pausePopup.gameObject);
    }

    /// <summary>
    /// The boss has come in: pay gems to skip it (destroyBoss) or fight it (startAttack).
    /// </summary>
    public void ShowSkipBossBattle(UnityAction startAttack, UnityAction destroyBoss)
    {
        ShowOnly(_skipBossBattlePopup.gameObject);
        _skipBossBattlePopup.SetActionSkipBossBattle(startAttack, destroyBoss);
    }

    public void ShowGameWinBossBattle(BossBattleLoader.BossBattleMode mode, List<int> gifts, int gem, int gold, int totalStages, int stagesCleared)
    {
        ShowOnly(_bossBattleWinPopup.gameObject);
        _bossBattleWinPopup.ShowWin(mode, gifts, gem, gold, totalStages, stagesCleared);
    }

    public void ShowGameOverBossBattle(BossBattleLoader.BossBattleMode mode, int totalStages, int stagesCleared)
    {
        ShowOnly(_bossBattleOverPopup.gameObject);
        _bossBattleOverPopup.ShowOver(mode, totalStages, stagesCleared);
    }

    /// <summary>
    /// The next stage of the boss battle: the game scene again, with the stage now unlocked.
    /// </summary>
    private void NextBoss()
    {
        Time.timeScale = 1;
        HidePageNonAction();
        Service<LoadingController>.Instance.LoadGamingScene();
    }

    /// <summary>
    /// Home after a won stage: back to the boss battle page, where the treasure of a difficulty
    /// just completed is offered.
    /// </summary>
    private void BackToBossBattle()
    {
        UIManager.ActionLoadPage = () =>
        {
            UIManager.Instance.BossBattlePage.ShowPage();
            UIManager.Instance.Announce.ShowRewardBossBattlePopUp();
        };
        BackToMenu();
    }

    private void Resume()
    {
        Time.timeScale = 1;
        HidePageNonAction();
    }

    private void ShowOnly(GameObject popup)
    {
        _winPopup.gameObject.SetActive(popup == _winPopup.gameObject);
        _overPopup.gameObject.SetActive(popup == _overPopup.gameObject);
        _pausePopup.gameObject.SetActive(popup == _pausePopup.gameObject);
        _skipBossBattlePopup.gameObject.SetActive(popup == _skipBossBattlePopup.gameObject);
        _bossBattleWinPopup.gameObject.SetActive(popup == _bossBattleWinPopup.gameObject);
        _bossBattleOverPopup.gameObject.SetActive(popup == _bossBattleOverPopup.gameObject);
        ShowPage();
    }

    private void BackToMenu()
    {
        // A trial run, lost or left, returns to the equipment page as a won one does.
        if (Service<GamePlayState>.Instance.IsTry)
            UIManager.ActionLoadPage = () => { UIManager.Instance.ShowEquipmentPage(); };
        Time.timeScale = 1;
        HidePageNonAction();
        Service<LoadingController>.Instance.LoadUIScene();
    }
}
