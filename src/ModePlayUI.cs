/*
 * Sets up the mode-select buttons each time the panel is enabled. First it records in the player's
 * save which modes the current level has reached; then each button shows either the mode icon plus
 * a not-yet-played notification, or its unlock level. A click on an unlocked mode marks it played,
 * saves, and opens that mode's page, while a click on a locked mode toggles its expand animation.
 * Every handled click collapses the other buttons, and _btnTap acts as a catcher that collapses
 * them all while one is open. Clicks are ignored while a button animation holds
 * UIManager.IsLockClick.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

public class ModePlayUI : MonoBehaviour
{
    [Header("Halloween")]
    [SerializeField] private ModePlayButton _btnHalloween;

    [Header("BossBattle")]
    [SerializeField] private ModePlayButton _btnBossBattle;

    [Header("Endless")]
    [SerializeField] private ModePlayButton _btnEndless;

    [Header("Trial")]
    [SerializeField] private ModePlayButton _btnDailyChallenge;

    [SerializeField] private ButtonAnimation _btnTap;

    private List<ModePlayButton> modeButtons;

    /// <summary>
    /// Listeners are added in Awake, which runs once, so re-enabling the panel does not stack
    /// handlers; modeButtons holds the four buttons for HideAllButton.
    /// </summary>
    private void Awake()
    {
        modeButtons = new List<ModePlayButton>();
        modeButtons.Add(_btnHalloween);
        modeButtons.Add(_btnBossBattle);
        modeButtons.Add(_btnEndless);
        modeButtons.Add(_btnDailyChallenge);

        _btnBossBattle.SetListenerAction(ButtonBossBattleClicked);
        _btnDailyChallenge.SetListenerAction(ButtonDailyChallengeClicked);
        _btnEndless.SetListenerAction(ButtonEndlessClicked);
        _btnHalloween.SetListenerAction(ButtonHalloweenClicked);

        _btnTap.onClick.AddListener(TapToHideAll);
    }

    private void OnEnable()
    {
        int currentPlayerLevel = MonoService<GameData>.Instance.PlayerInfo.CurrentLevel;
        // Order matters: the flags are updated and saved before UnlockModes reads them.
        OpenModesByLevel(currentPlayerLevel);
        UnlockModes(currentPlayerLevel);
    }

    /// <summary>
    /// A mode opens for good once the player has passed its unlock level; the flags are saved.
    /// </summary>
    private void OpenModesByLevel(int currentPlayerLevel)
    {
        var levels = MonoService<GameData>.Instance.UnlockLevelModeData;
        var modes = MonoService<GameData>.Instance.PlayerInfo.UnlockModeData;
        // With |= a flag that is set stays set even if the level later reads lower; e.g. unlock
        // level 10 at player level 12 sets it true, and at level 3 it remains true.
        modes.isUnlockEndlessMode |= currentPlayerLevel >= levels.UnlockLevelEndlessMode.LevelUnlock;
        modes.isUnlockHalloweenMode |= currentPlayerLevel >= levels.UnlockLevelHalloweenMode.LevelUnlock;
        modes.isUnlockBossBattleMode |= currentPlayerLevel >= levels.UnlockLevelBossBattleMode.LevelUnlock;
        modes.isUnlocDailyMode |= currentPlayerLevel >= levels.UnlockLevelTrialMode.LevelUnlock;
        // Saved on every enable, even when no flag changed.
        MonoService<GameData>.Instance.PlayerInfo.SaveData();
    }

    public void UnlockModes(int currentPlayerLevel)
    {
        //Endless mode
        UnlockEndlessMode(currentPlayerLevel);
        //Halloween mode
        UnlockHalloweenMode(currentPlayerLevel);
        //BossBattle mode
        UnlockBossBattleMode(currentPlayerLevel);
        //Daily mode
        UnlockDailyMode(currentPlayerLevel);
    }

    /// <summary>
    /// Driven by the saved flag: when unlocked, it shows the mode icon and lights the notification
    /// until hasPlayEndlessMode is true; when locked, it shows the unlock level text. The other
    /// three Unlock methods follow the same pattern with their own data.
    /// </summary>
    private bool UnlockEndlessMode(int currentPlayerLevel)
    {
        var isUnlock = MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.isUnlockEndlessMode;
        if (isUnlock)
        {
            _btnEndless.SetIcon(MonoService<GameData>.Instance.UnlockLevelModeData.UnlockLevelEndlessMode.Icon);
            IngameNotifiController.Instance.SetActiveNotifi(NotifiKey.EndlessMode, !MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.hasPlayEndlessMode);
        }
        else _btnEndless.SetInfo(MonoService<GameData>.Instance.UnlockLevelModeData.UnlockLevelEndlessMode.LevelUnlock);

        return isUnlock;
    }

    private bool UnlockHalloweenMode(int currentPlayerLevel)
    {
        var isUnlock = MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.isUnlockHalloweenMode;
        if (isUnlock)
        {
            _btnHalloween.SetIcon(MonoService<GameData>.Instance.UnlockLevelModeData.UnlockLevelHalloweenMode.Icon);
            IngameNotifiController.Instance.SetActiveNotifi(NotifiKey.HalloweenMode, !MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.hasPlayHalloweenMode);
        }
        else _btnHalloween.SetInfo(MonoService<GameData>.Instance.UnlockLevelModeData.UnlockLevelHalloweenMode.LevelUnlock);

        return isUnlock;
    }

    private bool UnlockBossBattleMode(int currentPlayerLevel)
    {
        var isUnlock = MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.isUnlockBossBattleMode;
        if (isUnlock)
        {
            _btnBossBattle.SetIcon(MonoService<GameData>.Instance.UnlockLevelModeData.UnlockLevelBossBattleMode.Icon);
            IngameNotifiController.Instance.SetActiveNotifi(NotifiKey.BossMode, !MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.hasPlayBossBattleMode);
        }
        else _btnBossBattle.SetInfo(MonoService<GameData>.Instance.UnlockLevelModeData.UnlockLevelBossBattleMode.LevelUnlock);

        return isUnlock;
    }

    private bool UnlockDailyMode(int currentPlayerLevel)
    {
        // The daily mode takes its icon and level from the Trial entry of UnlockLevelModeData.
        var isUnlock = MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.isUnlocDailyMode;
        if(isUnlock)
        {
            _btnDailyChallenge.SetIcon(MonoService<GameData>.Instance.UnlockLevelModeData.UnlockLevelTrialMode.Icon);
            IngameNotifiController.Instance.SetActiveNotifi(NotifiKey.DailyMode, !MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.hasPlayDailyMode);
        }
        else _btnDailyChallenge.SetInfo(MonoService<GameData>.Instance.UnlockLevelModeData.UnlockLevelTrialMode.LevelUnlock);

        return isUnlock;
    }

    private void ButtonEndlessClicked()
    {
        // Ignored while any mode button animation holds the click lock.
        if(UIManager.IsLockClick) { return; }

        if (MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.isUnlockEndlessMode)
        {
            // Setting the played flag and saving turns off this mode's notification the next time
            // the panel is enabled.
            MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.hasPlayEndlessMode = true;
            MonoService<GameData>.Instance.PlayerInfo.SaveData();
            SoundController.Instance.RunClickSound();
            Service<Sydelio.GamePlayState>.Instance.ModePlay = ModePlay.Endless;
            UIManager.Instance.SelectLevelPage.HideToNextToNewPage();
            UIManager.Instance.EndlessPage.ShowPage();
        }
        else if(_btnEndless.PlayAnimClick())
        {
            _btnTap.gameObject.SetActive(true);

        }
        // Runs on both branches; HideButton does not check the click lock, so the other buttons
        // collapse even while this button's animation holds it.
        HideAllButton(_btnEndless);
    }

    private void ButtonDailyChallengeClicked()
    {
        if(UIManager.IsLockClick) { return; }

        if (MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.isUnlocDailyMode)
        {
            MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.hasPlayDailyMode = true;
            MonoService<GameData>.Instance.PlayerInfo.SaveData();
            SoundController.Instance.RunClickSound();
            Service<Sydelio.GamePlayState>.Instance.ModePlay = ModePlay.Normal;
            UIManager.Instance.SelectLevelPage.HideToNextToNewPage();
            UIManager.Instance.DailyChallengePage.ShowPage();
        }
        else if(_btnDailyChallenge.PlayAnimClick())
        {
            _btnTap.gameObject.SetActive(true);
        }
        HideAllButton(_btnDailyChallenge);
    }

    private void ButtonBossBattleClicked()
    {
        if (UIManager.IsLockClick) { return; }
        if (MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.isUnlockBossBattleMode)
        {
            MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.hasPlayBossBattleMode = true;
            MonoService<GameData>.Instance.PlayerInfo.SaveData();
            SoundController.Instance.RunClickSound();
            UIManager.Instance.SelectLevelPage.HideToNextToNewPage();
            UIManager.Instance.BossBattlePage.ShowPage();
        }
        else if (_btnBossBattle.PlayAnimClick())
        {
            _btnTap.gameObject.SetActive(true);
        }
        HideAllButton(_btnBossBattle);
    }

    private void ButtonHalloweenClicked()
    {
        if (UIManager.IsLockClick) { return; }
        if (MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.isUnlockHalloweenMode)
        {
            MonoService<GameData>.Instance.PlayerInfo.UnlockModeData.hasPlayHalloweenMode = true;
            MonoService<GameData>.Instance.PlayerInfo.SaveData();
            UIManager.Instance.SelectLevelPage.HideToNextToNewPage();
            UIManager.Instance.HalloweenPage.ShowPage();
        }
        else if (_btnHalloween.PlayAnimClick())
        {
           _btnTap.gameObject.SetActive(true);
        }
        HideAllButton(_btnHalloween);
    }

    private void HideAllButton(ModePlayButton exceptButton = null)
    {
        foreach(var btn in modeButtons)
        {
            // With no exception given, every button is collapsed; HideButton on a button that is
            // already closed does nothing.
            if(exceptButton == null || !btn.Equals(exceptButton))
            {
                btn.HideButton();
            }
        }
    }

    public void TapToHideAll()
    {
        // Ignored during an animation so a tap cannot interrupt an expand that is halfway through.
        if (UIManager.IsLockClick) return;
        HideAllButton();
        // The catcher hides itself once all buttons are collapsed.
        _btnTap.gameObject.SetActive(false);
    }
}
