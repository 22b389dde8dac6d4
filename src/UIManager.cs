using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The root of the UI scene: it holds the menu's pages and popups, and the statics that the pages
/// and the game scene share. Pages that are not in the build yet join here when they come in.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    /// <summary>
    /// While true, buttons that check it ignore taps (an animation is running).
    /// </summary>
    public static bool IsLockClick;

    /// <summary>
    /// Run once when the UI scene opens, then cleared: the game scene sets the page to return to.
    /// </summary>
    public static Action ActionLoadPage;

    public static ShopClose ShopClose;

    private static bool _isBackFromGameScene;

    public List<PageBase> ListPageBase;
    public HomePage HomePage;
    public TopBarController TopBarController;
    public PopupPage PopupPage;
    public StoragePage StoragePage;
    public GamePage GamePage;
    public ProfilePage ProfilePage;
    public EndlessPage EndlessPage;
    public MissionPage MissionPage;
    public AchievementPage AchievementPage;
    public SettingPopup SettingPopup;
    public RatingPopup RatingPopup;
    public PackPopup PackPopup;
    public GiveAwayPopup GiveAwayPopup;
    public EquipmentPage EquipmentPage;
    public ShopPage ShopPage;
    public PopupAnnounce Announce;
    public CoinShopPage CoinShopPage;
    public DailyRewardPage DailyRewardPage;
    public SelectLevelPage SelectLevelPage;
    public StartPage StartPage;
    public BossBattlePage BossBattlePage;
    public SpinPage SpinPage;
    public TreasurePage TreasurePage;
    public BlackMarketPage BlackMarketPage;
    public DailyChallengePage DailyChallengePage;
    public HalloweenPage HalloweenPage;

    /// <summary>
    /// The game scene is about to load: the page stack is kept to be rebuilt when the UI scene
    /// opens again.
    /// </summary>
    public static void OpenGameScene()
    {
        _isBackFromGameScene = true;
    }

    /// <summary>
    /// Back from a trial run: the equipment page opens on the page stack as it was left.
    /// </summary>
    public void ShowEquipmentPage()
    {
        EquipmentPage.ShowPage();
    }

    private void Awake()
    {
        Instance = this;
        IsLockClick = false;
        ListPageBase.Clear();
        ListPageBase.AddRange(GetComponentsInChildren<PageBase>(true));
    }

    private void Start()
    {
        // The pages have woken with the scene; only the one on show stays open, the others wait
        // for their ShowPage. The game scene's canvas opens on the game page; the menu's stack
        // waits for the UI scene.
        bool isGameScene = SceneManager.GetActiveScene().name == "InGameScene";
        var pageOnShow = isGameScene ? (PageBase)GamePage : HomePage;
        foreach (var page in ListPageBase)
            if (page != pageOnShow)
                page.gameObject.SetActive(false);
        if (isGameScene)
        {
            GamePage.gameObject.SetActive(true);
            return;
        }

        bool isBackFromGameScene = _isBackFromGameScene;
        if (_isBackFromGameScene)
        {
            _isBackFromGameScene = false;
            UIManagerStatic.UpdateStackWhenBackUiScene();
        }

        if (UIManagerStatic.PageStack.Count == 0)
            HomePage.ShowPage();
        // The Boxing Day card gift opens over the menu on its day.
        GiveAwayPopup.ShowCardGift();
        // The chest badge shows while a chest is held.
        TreasurePage.CheckShowNotifi();

        if (ActionLoadPage != null)
        {
            var action = ActionLoadPage;
            ActionLoadPage = null;
            action();
        }

        // Each level played counts toward asking for a rating; the question comes over the page
        // the menu opens on, so closing it leads back there.
        if (isBackFromGameScene)
            RatingController.Instance.CheckShowByCount();
    }
}
