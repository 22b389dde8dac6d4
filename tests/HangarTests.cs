using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The hangar's storage page, through the UI scene as the table builds it.
    /// </summary>
    public class HangarTests
    {
        static GameData Data
        {
            get { return MonoService<GameData>.Instance; }
        }

        [Fact]
        public void StorageShowsTheSavedCountsAndTheirTooltip()
        {
            Scenes.StartUI(true);
            Data.CurrentAircraftData.Ships[1].EvolveItemNum = 4;
            Data.CurrentAircraftData.SaveShip();
            Data.PlayerInfo.NumberItem[2] = 3;
            Data.SavePlayerInfo();
            Scenes.StartUI(false);
            UIManager.Instance.StoragePage.ShowPage();
            Host.Run(0.5f);
            StorageItem[] items = UIManager.Instance.StoragePage.GetComponentsInChildren<StorageItem>();
            int ships = Data.ShipsUpgradeData.Ships.Count;
            int drones = Data.DronesUpgradeData.Drones.Count;
            Assert.Equal(ships + drones + Data.StartItemData.Items.Count + Data.EndlessData.SkipItems.Count, items.Length);
            Assert.Equal("4", items[1].transform.Find("_txtNumber").GetComponent<Text>().text);
            Assert.Equal("3", items[ships + drones + 2].transform.Find("_txtNumber").GetComponent<Text>().text);

            // Held down with the host's press, lifted with its release.
            Example.Program.Run("press " + Host.PathOf(items[1].gameObject));
            GameObject tooltip = Host.FindPath("UIManager/StoragePage/_inforPanel");
            Assert.True(tooltip.activeSelf);
            Assert.Contains(Data.ShipsUpgradeData.Ships[1].Name, tooltip.GetComponentInChildren<Text>().text);
            Example.Program.Run("release");
            Assert.False(tooltip.activeSelf);
        }
    }
}
