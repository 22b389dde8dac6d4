using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The popup of a won level: the score, the coins of the run and the evolve parts it earned.
/// </summary>
public class GameWinPopup : MonoBehaviour
{
    public UnityAction OnContinueClick;
    [SerializeField] private Text _txtScore;
    [SerializeField] private Text _txtCoin;
    [SerializeField] private Text _txtShipPart;
    [SerializeField] private Text _txtDronePart;
    [SerializeField] private ButtonAnimation _btnContinue;
    // The coins paid, with the rank's perk on a level's coins.
    private int _coin;

    private void Start()
    {
        _btnContinue.onClick.AddListener(() => OnContinueClick());
    }

    /// <summary>
    /// The run's coins go to the player's gold and its parts (ship id, number, drone id, number
    /// in GamePlayState.AircraftPart) to the aircraft.
    /// </summary>
    public void GiveRewards()
    {
        var state = Service<GamePlayState>.Instance;
        var player = MonoService<GameData>.Instance.PlayerInfo;
        int goldBefore = player.Gold;
        player.AddGold(state.InGameCoin, ChangeCurrencyArea.Ingame);
        _coin = player.Gold - goldBefore;
        var part = state.AircraftPart;
        if (part != null && part.Count == 4)
        {
            if (part[1] > 0) player.GetAllRewardType(AllRewardType.ShipPart, part[0], part[1]);
            if (part[3] > 0) player.GetAllRewardType(AllRewardType.DronePart, part[2], part[3]);
        }
    }

    public void Show()
    {
        var state = Service<GamePlayState>.Instance;
        _txtScore.text = state.InGameScore.ToString();
        _txtCoin.text = "+" + _coin;
        var part = state.AircraftPart;
        _txtShipPart.text = part != null && part.Count == 4 ? "+" + part[1] : "";
        _txtDronePart.text = part != null && part.Count == 4 ? "+" + part[3] : "";
    }
}
