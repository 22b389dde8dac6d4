using Sydelio;
using Sydelio.Common;
using UnityEngine;

public class EndlessStartGameUI : MonoBehaviour
{
    [SerializeField] private int _fuelCost = 5;

    public void ButtonRunEndless()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();
        // If UseFuel fails no fuel is taken. If it succeeds, the fixed cost is spent and then the
        // selected level's FuelCost is spent as well, through a second call whose result is not
        // checked.
        if (MonoService<GameData>.Instance.PlayerInfo.UseFuel(_fuelCost))
        {
            MonoService<GameData>.Instance.PlayerInfo.UseFuel(Service<LevelService>.Instance.GetById(Service<GamePlayState>.Instance.CurrentLevelSelect).FuelCost);
            // Passing -2 for every argument starts the game in endless mode.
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
