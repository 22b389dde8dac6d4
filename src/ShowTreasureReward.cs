using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the selected chest kind can give: its price, the card tier it promises, and the coins,
/// gems and fuel of a currency slot.
/// </summary>
public class ShowTreasureReward : MonoBehaviour
{
    [SerializeField] private Text _txtReward;

    /// <summary>
    /// Back to the chest kind the page has selected.
    /// </summary>
    public void ResetPoint()
    {
        GetReward((int)UIManager.Instance.TreasurePage.selectedType);
    }

    public void GetReward(int id)
    {
        TreasureInfor infor = MonoService<GameData>.Instance.TreasureData.lsTreasureInfor[id];
        _txtReward.text = string.Format("{0} star card in {1} openings\nCoin {2} - Gem {3} - Fuel {4}",
            infor.target + 1, infor.timeToGetTarget, infor.CoinEarned, infor.GemEarned, infor.FuelEarned);
    }
}
