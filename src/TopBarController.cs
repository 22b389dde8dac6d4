using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar over the menu pages with the player's gold, gems and fuel, kept up to date as they
/// change.
/// </summary>
public class TopBarController : MonoBehaviour
{
    [SerializeField] private Text _txtGold;
    [SerializeField] private Text _txtGem;
    [SerializeField] private Text _txtFuel;

    private void OnEnable()
    {
        UpdateValues();
    }

    private void Update()
    {
        UpdateValues();
    }

    private void UpdateValues()
    {
        var player = MonoService<GameData>.Instance.PlayerInfo;
        _txtGold.text = player.Gold.ToString();
        _txtGem.text = player.Gem.ToString();
        _txtFuel.text = player.Fuel.ToString();
    }
}
