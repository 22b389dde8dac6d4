/*
 * Runs the end of an endless game in two screens: a confirmation screen with Yes and No, and a
 * game-over screen showing the round, best round, score, coins and item rewards. Yes zeroes the
 * pending score and moves on to the game-over screen, while No hides the popup and calls
 * OnNoClick. GameOver reads the pending endless score and rewards from GameData's backup data,
 * writes the score back after any cut, and only then calls EarnEndlessReward.
 */
using Sydelio;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EndlessEndgamePopup : MonoBehaviour
{
    [SerializeField] GameObject _gameOverPopup;
    [SerializeField] GameObject _makeSurePopup;

    [Header("For make sure popup")]
    [SerializeField] ButtonAnimation _btnYes;
    [SerializeField] ButtonAnimation _btnNo;

    [Header("For gameover")]
    [SerializeField] Text _txtRound;
    [SerializeField] Text _txtBestRound;
    [SerializeField] Text _txtScore;
    [SerializeField] Text _txtCoin;
    [SerializeField] GameObject _scoreSub;

    [SerializeField] Transform _rewardList;
    [SerializeField] EndlessRankReward _reward;
    [SerializeField] ButtonAnimation _btnClaim;

    public System.Action OnNoClick;

    /// <summary>
    /// Its value at the moment Start runs is what gets registered on the claim button, so it must
    /// be assigned before then.
    /// </summary>
    public UnityAction OnClaimClick;

    [ContextMenu("Init")]
    void Init()
    {
        _gameOverPopup = transform.Find("GameOverPopup").gameObject;
        _txtScore = _gameOverPopup.transform.Find("TxtSet/txtScore").GetComponent<Text>();
        _txtBestRound = _gameOverPopup.transform.Find("TxtSet/txtBestRound").GetComponent<Text>();
        _txtCoin = _gameOverPopup.transform.Find("TxtSet/txtCoin").GetComponent<Text>();
        _txtRound = _gameOverPopup.transform.Find("TxtSet/txtRound").GetComponent<Text>();
        _scoreSub = _txtScore.transform.Find("txtSub").gameObject;

        _rewardList = _gameOverPopup.transform.Find("RewardList").transform;
        _btnClaim = _gameOverPopup.transform.Find("btnClaim").GetComponent<ButtonAnimation>();

        _reward = _rewardList.transform.Find("Reward").GetComponent<EndlessRankReward>();

        _makeSurePopup = transform.Find("MakeSurePopup").gameObject;
        _btnNo = _makeSurePopup.transform.Find("btnNo").GetComponent<ButtonAnimation>();
        _btnYes = _makeSurePopup.transform.Find("btnYes").GetComponent<ButtonAnimation>();
    }
    // Start is called before the first frame update
    void Start()
    {
        _btnNo.onClick.AddListener(OnBtnNoClick);
        _btnYes.onClick.AddListener(OnBtnYesClick);
        _btnClaim.onClick.AddListener(OnClaimClick);
    }

    void CalculateScore()
    {
        var backupData = GameData.Instance.BackupData;
        // A run that reaches or passes the best wave keeps its full score. Any other run has its
        // score cut to 30%, rounded up and stored back, so 1000 becomes 300 and 7 becomes 3.
        if(EndlessModeControler.Instance.CurrentEndless + 1 >= GameData.Instance.PlayerInfo.PLayerEndlessInfor.BestWave)
        {
            _scoreSub.SetActive(false);
            _txtScore.text = string.Format("{0:##,###}", backupData.EndlessScore);
        }
        else
        {
            _scoreSub.SetActive(true);
            backupData.EndlessScore = Mathf.CeilToInt(backupData.EndlessScore * 0.3f);
            _txtScore.text = string.Format("{0:##,###}", backupData.EndlessScore);
        }
        // The "##,###" format prints an empty string for zero, so zero is written out directly.
        if(backupData.EndlessScore == 0)
        {
            _txtScore.text = backupData.EndlessScore.ToString();
        }
    }

    void ShowReward()
    {
        var isTemplateUsed = false;
        var showCount = 0;
        // Index 0 holds coins, which GameOver puts in _txtCoin, so the loop starts at 1 and stops
        // before the last index. The index also selects the icon in RewardIcons.
        for (int i = 1; i < GameData.Instance.BackupData.EndlessReward.Count - 1; i++)
        {
            if (GameData.Instance.BackupData.EndlessReward[i] > 0)
            {
                EndlessRankReward reward;
                // The first shown reward reuses the template slot, and each one after it gets a
                // new copy under _rewardList.
                if (!isTemplateUsed)
                {
                    reward = _reward;
                    isTemplateUsed = true;
                }
                else
                {
                    reward = Instantiate(_reward, _rewardList);
                    
                }
                reward.GetGameOverReward(i, GameData.Instance.BackupData.EndlessReward[i]);
                showCount++;
            }
        }
        // If nothing was shown, the template would still show its old content, so it is hidden.
        if(showCount == 0)
        {
            _reward.gameObject.SetActive(false);
        }
    }

    public void GameOver()
    {
        _makeSurePopup.SetActive(false);
        _gameOverPopup.SetActive(true);

        // CalculateScore compares against BestWave before FinishEndless runs, while _txtBestRound
        // reads BestWave after it.
        CalculateScore();
        _txtCoin.text = GameData.Instance.BackupData.EndlessReward[0].ToString();

        ShowReward();

        GameData.Instance.PlayerInfo.FinishEndless();
        _txtRound.text = (EndlessModeControler.Instance.CurrentEndless + 1).ToString();
        _txtBestRound.text = GameData.Instance.PlayerInfo.PLayerEndlessInfor.BestWave.ToString();

        GameData.Instance.BackupData.EarnEndlessReward();
    }

    public void MakeSure()
    {
        _gameOverPopup.SetActive(false);
        _makeSurePopup.SetActive(true);
    }

    void OnBtnYesClick()
    {
        GameData.Instance.BackupData.EndlessScore = 0;
        GameOver();
        // CalculateScore shows the sub text when the round is below the best wave, even with a
        // score of 0, so it is hidden again here.
        _scoreSub.SetActive(false);
    }
    void OnBtnNoClick()
    {
        gameObject.SetActive(false);
        // OnNoClick must be assigned, or this call throws.
        OnNoClick();
    }
}
