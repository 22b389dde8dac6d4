/*
 * Shows the player's combat power beside the selected level's and offers closing, upgrading or
 * starting that level. Start wires the four buttons; SetData fills both texts from the level
 * chosen in GamePlayState, and StartGame spends that level's fuel, stores the selected item, sets
 * ship and drone indexes to -2 and loads the game scene.
 */
using Sydelio;
using Sydelio.Common;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CombatPowerAnnoune : MonoBehaviour
{
    public Text EnemyPower;
    public Text PlayerPower;
    [SerializeField]
    private ButtonAnimation _btnExit;
    [SerializeField]
    private ButtonAnimation _btnUpgrade;
    [SerializeField]
    private ButtonAnimation _btnYes;
    [SerializeField]
    private ButtonAnimation _btnTapToBack;
    public Action OnUpgradeClick;

    private void Start()
    {
        _btnExit.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
        _btnUpgrade.onClick.AddListener(() =>
        {
            // Read at click time, so it must be assigned before the upgrade button is pressed;
            // invoking a null delegate throws.
            OnUpgradeClick();
        });
        _btnYes.onClick.AddListener(StartGame);
        _btnTapToBack.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });

    }

    public void SetData()
    {
        float power = GameData.Instance.GetPlayerCp();
        // The enemy figure is the CombatPower of the level whose id is the current selection.
        int enemyP = Sydelio.Common.Service<LevelService>.Instance.GetById(Sydelio.Common.Service<GamePlayState>.Instance.CurrentLevelSelect).CombatPower;
        EnemyPower.text = enemyP.ToString();
        PlayerPower.text = power.ToString();
    }
    public void StartGame()
    {
        GameData.Instance.PlayerInfo.UseFuel(Sydelio.Common.Service<LevelService>.Instance.GetById(Sydelio.Common.Service<GamePlayState>.Instance.CurrentLevelSelect).FuelCost);
        Sydelio.Common.Service<GamePlayState>.Instance.ItemUse = UIManager.Instance.StartPage.ItemPage.ItemSelect;
        Sydelio.Common.Service<GamePlayState>.Instance.ShipIndex = -2;
        Sydelio.Common.Service<GamePlayState>.Instance.DroneIndex = -2;
        Sydelio.Common.Service<LoadingController>.Instance.LoadGamingScene();
    }
}
