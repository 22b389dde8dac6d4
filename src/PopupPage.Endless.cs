using Sydelio;
using Sydelio.Common;

/// <summary>
/// The endless run's popups over the game page: the end-of-run popup and the leave-run check.
/// Joins PopupPage with endless mode.
/// </summary>
public partial class PopupPage
{
    [UnityEngine.SerializeField] private EndlessEndgamePopup _endlessPopup;

    partial void AwakeEndless()
    {
        _endlessPopup.gameObject.SetActive(false);
        _endlessPopup.OnClaimClick = ClaimEndless;
        _endlessPopup.OnNoClick = ShowGamePausePopup;
        _pausePopup.OnQuitClick = QuitFromPause;
    }

    /// <summary>
    /// isGameOver: the ship is lost and the run ends; otherwise the player asked to leave the run
    /// and is asked first.
    /// </summary>
    public void ShowEndlessPopup(bool isGameOver)
    {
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
}
