using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        static string Text(string path)
        {
            return Host.FindPath(path).GetComponent<Text>().text;
        }

        [Fact]
        public void StartShowsTheHomePageWithTheSavedValues()
        {
            Scenes.StartUI(true);
            Assert.True(UIManager.Instance.HomePage.gameObject.activeInHierarchy);
            Assert.Same(UIManager.Instance.HomePage, UIManagerStatic.PageStack.Peek());
            Assert.Equal("1000", Text("UIManager/TopBarController/_txtGold"));

            MonoService<GameData>.Instance.PlayerInfo.AddGold(234);
            MonoService<GameData>.Instance.PlayerInfo.UseFuel(5);
            Scenes.StartUI(false);
            Assert.Equal("1234", Text("UIManager/TopBarController/_txtGold"));
            Assert.Equal("25", Text("UIManager/TopBarController/_txtFuel"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ABadgeSetShowsOnItsButton()
        {
            Scenes.StartUI(true);
            var badge = Host.FindPath("UIManager/HomePage/BtnStorage/NotifiStorage");
            Assert.False(badge.activeSelf);
            IngameNotifiController.Instance.SetActiveNotifiStorage(AllRewardType.Card, 2);
            Assert.True(badge.activeInHierarchy);
            Assert.True(IngameNotifiController.Instance.CheckShowNotifi(AllRewardType.Card, 2));
            IngameNotifiController.Instance.DeactiveNotifiStorage(true);
            Assert.False(badge.activeSelf);
        }
    }
}
