using System.Collections.Generic;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The in-game popups over the game page: the win popup, the game-over popup and the pause
/// popup. Popups of the other modes join here with their modes: the boss battle's skip, win and
/// game-over popups.
/// </summary>
public partial class PopupPage : PageBase
{
    [SerializeField] private GameWinPopup _winPopup;
    [SerializeField] private GameOverPopup _overPopup;
    [SerializeField] private GamePausePopup _pausePopup;
    [SerializeField] private SkipBossBattlePopup _skipBossBattlePopup;
    [SerializeField] private BossBattleResultPopup _bossBattleWinPopup;
    [SerializeField] private BossBattleResultPopup _bossBattleOverPopup;

    private bool _isWin;

    public override void Awake()
    {
        base.Awake();
        _winPopup.OnContinueClick = BackToMenu;
        _overPopup.OnQuitClick = BackToMenu;
        _pausePopup.OnResumeClick = Resume;
        _pausePopup.OnQuitClick = BackToMenu;
        _bossBattleWinPopup.OnNextClick = NextBoss;
        _bossBattleWinPopup.OnHomeClick = BackToMenu;
        _bossBattleOverPopup.OnHomeClick = BackToMenu;
        AwakeEndless();
        AwakeHalloween();
    }

    /// <summary>
    /// The endless popup's wiring (PopupPage.Endless.cs), when endless mode is in the build.
    /// </summary>
    partial void AwakeEndless();

    /// <summary>
    /// The Halloween popup's wiring (PopupPage.Halloween.cs).
    /// </summary>
    partial void AwakeHalloween();

    /// <summary>
    /// The level is won: its rewards are given and saved now, and the popup shows when the ship
    /// has flown off (CheckShowWin).
    /// </summary>
    public void ShowGameWinPopup()
    {
        _isWin = true;
        _winPopup.GiveRewards();
    }

    public void CheckShowWin()
    {
        if (!_isWin) return;
        ShowOnly(_winPopup.gameObject);
        _winPopup.Show();
    }

    /// <summary>
    /// The ship is lost and no card revived it.
    /// </summary>
    public void CheckShowOver()
    {
        if (_isWin) return;
        MonoService<GameData>.Instance.CurrentAircraftData.FinishGame();
        MonoService<GameData>.Instance.SavePlayerInfo();
        ShowOnly(_overPopup.gameObject);
        _overPopup.Show();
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
        Time.timeScale = 1;
        HidePageNonAction();
        Service<LoadingController>.Instance.LoadUIScene();
    }
}
