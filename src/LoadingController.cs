/*
 * Instantiates a persistent loading page from Resources when awakened and routes this class's
 * scene changes through it, doing game-scene setup and quest bookkeeping before the in-game load.
 */
using Sydelio;
using Sydelio.Common;
using Sydelio.Config;
using UnityEngine;

public class LoadingController : Service<LoadingController>
{
    const string ResourcePath = "Prefabs/Loading";
    private Loadding _loadingPage;

    private LoadingController()
    {
    }

    public void Reload()
    {
        // Calling Reload again creates another persistent page, and only the newest is kept in
        // _loadingPage.
        _loadingPage = Object.Instantiate(ResourceLogger.Load<Loadding>(ResourcePath));
        _loadingPage.name = nameof(LoadingController);
        Object.DontDestroyOnLoad(_loadingPage);
    }

    public override void OnAwake()
    {
        Reload();
    }
    public void LoadUIScene()
    {
        _loadingPage.LoadScene("UIScene");
    }
    public void LoadGamingScene()
    {
        UIManager.OpenGameScene();
        if (GamePlayState.Instance.ModePlay == ModePlay.Classic)
        {
            EnemiesPreloader.Instance.GetAllEnemies();
            // Classic mode reports progress 0 only on daily-challenge levels; other modes report
            // their enum value.
            if (GameData.Instance.DailyChallengeSaver.IsChallenge(LevelManager.GetLevel))
                QuestController.Instance.AddMissionProgress(QuestType.PlayMode, 0);
        }
        else
#pragma warning disable 618
            QuestController.Instance.AddMissionProgress(QuestType.PlayMode, (int)GamePlayState.Instance.ModePlay);
#pragma warning restore 618
        _loadingPage.LoadScene("InGameScene");
    }
}
