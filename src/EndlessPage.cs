/*
 * Endless-mode main page that links the play button, a rank reward list overlay, the top and
 * bottom panels and a popup for leftover rewards. On Start it wires the buttons, plays a rank-up
 * animation when the player's total score has passed further rank thresholds, and opens the popup
 * when backup data still holds rewards or score. Button handlers do nothing while
 * UIManager.IsLockClick is set.
 */
using BaseCallBack;
using UnityEngine;

public class EndlessPage : PageBase
{
    [SerializeField] ButtonAnimation _btnPlay;
    [SerializeField] ButtonAnimation _btnToRewardList;

    [SerializeField] EndlessShowRewardInfor _showReward;
    [SerializeField] EndlessTopPanel _top;
    [SerializeField] EndlessRewardPopup _rewardPopup;
    [SerializeField] EndlessBotPanel _bot;

    [Header("For up rank")]
    [SerializeField] GameObject _upRankEffect;

    /// <summary>
    /// Rank held before the rank-up found by CheckUpRank, kept together with _tempCurRank for the
    /// animation and for the UpRank editor menu.
    /// </summary>
    private int _rankBeforeUp;
    private int _tempCurRank;
    public GameObject UpRankEffect => _upRankEffect;

    public EndlessRewardPopup RewardPopup => _rewardPopup;

    public EndlessTopPanel Top => _top;
    public EndlessBotPanel Bot => _bot;

    [ContextMenu("Init")]
    void Init()
    {
        _btnPlay = transform.Find("BtnStart").GetComponent<ButtonAnimation>();
        _btnToRewardList = transform.Find("TopPanel/RankIcon").GetComponent<ButtonAnimation>();

        _showReward = transform.Find("RewardInfor").GetComponent<EndlessShowRewardInfor>();
        _top = transform.Find("TopPanel").GetComponent<EndlessTopPanel>();
        _rewardPopup = transform.Find("Popup").GetComponent<EndlessRewardPopup>();
        _upRankEffect = transform.Find("UpRankEffect").gameObject;
        _bot = transform.Find("BotPanel").GetComponent<EndlessBotPanel>();
    }
    void Start()
    {
        _btnPlay.onClick.AddListener(Play);
        _btnToRewardList.onClick.AddListener(ToRewardList);
        CheckUpRank();
        CheckBackUpReward();
    }

    void Play()
    {
        if (UIManager.IsLockClick)
            return;
        SoundController.Instance.RunClickSound();
        UIManager.Instance.StartPage.ShowPage();
    }

    void ToRewardList()
    {
        if (UIManager.IsLockClick)
            return;
        SoundController.Instance.RunClickSound();
        _showReward.gameObject.SetActive(true);
    }

    public override void HideToBackToPrePage()
    {
        // Back first closes the reward list overlay if it is open, and only leaves the page when
        // it is not.
        if (_showReward.gameObject.activeInHierarchy)
            _showReward.gameObject.SetActive(false);
        else
        {
            base.HideToBackToPrePage();
        }
    }

    public void CheckUpRank()
    {
        var playerEInfor = GameData.Instance.PlayerInfo.PLayerEndlessInfor;
        var rankInfor = GameData.Instance.EndlessData.RankInfor;

        _tempCurRank = playerEInfor.CurRank;
        if(_tempCurRank <= rankInfor.Count - 1)
        {
            var hasRankedUp = false; 
            // Counts the consecutive next ranks whose NeededScore the total score meets. With
            // thresholds 0, 100, 500 and 2000, CurRank 1 and a total of 800, rank 2 is met and
            // rank 3 is not, so the animation runs from 1 to 2. Each rank gained adds one step of
            // achievement progress. CurRank itself is not changed here.
            for(int i = _tempCurRank + 1 ; i < rankInfor.Count; i++)
            {
                if(playerEInfor.TotalScore >= rankInfor[i].NeededScore)
                {
                    if (!hasRankedUp)
                        _rankBeforeUp = playerEInfor.CurRank;
                    
                    _tempCurRank++;
                    QuestController.Instance.AddAchievementProgress(QuestType.EndlessRank, -1, 1, false);
                    hasRankedUp = true;
                    // Stops once the last rank is reached.
                    if (_tempCurRank >= rankInfor.Count - 1)
                        break;
                }
                else
                    break;
            }
            if (hasRankedUp) {
                StartCoroutine(_top.DoUpRank(_rankBeforeUp, _tempCurRank));
            }
        }
    }

    void CheckBackUpReward()
    {
        var backupData = GameData.Instance.BackupData;
        // Leftover rewards or score from an earlier run are offered as soon as the page starts.
        if (backupData.IsHasReward() || backupData.EndlessScore > 0)
        {
            _rewardPopup.ShowBackupReward();
        }
    }

    [ContextMenu("up rank")]
    void UpRank()
    {
        // Editor-only test that raises CurRank and replays the animation using the values stored
        // by the last CheckUpRank.
        GameData.Instance.PlayerInfo.PLayerEndlessInfor.CurRank++;
        StartCoroutine(_top.DoUpRank(_rankBeforeUp, _tempCurRank));
    }
}
