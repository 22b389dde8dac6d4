/*
 * Starts an endless run from a button press: once the fuel cost is paid it starts the game, hides
 * the top bar and start page and logs a level-start event; otherwise it shows a fuel notice.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;

public class EndlessStartGameUI : MonoBehaviour
{
    [SerializeField] private int _fuelCost = 5;

    public void ButtonRunEndless()
    {
        // Returns before the click sound, so clicks while the UI is locked stay silent.
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();
        // If UseFuel fails no fuel is taken; if it succeeds, only the endless cost is spent.
        if (MonoService<GameData>.Instance.PlayerInfo.UseFuel(_fuelCost))
        {
            GameController.Instance.StartGame(-2, -2, -2);
            UIManager.Instance.TopBarController.gameObject.SetActive(false);
            UIManager.Instance.StartPage.HideToNextToNewPage();
            Events.LevelStart($"{Service<GamePlayState>.Instance.CurrentLevelSelect}", 1, null);
        }
        else
        {
            UIManager.Instance.Announce.StartAnnounce("Dont enough fuel", TypeReward.Fuel, true);
        }
    }
}
