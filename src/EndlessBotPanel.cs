/*
 * Shows the player's next endless rank: its icon, the score needed to reach it and the rewards it
 * grants, or a max-rank panel once no higher rank exists. Start caches the player's endless
 * progress and the rank table from GameData, and then SetNextRankRewardInfor picks which panels to
 * show and fills them. The cached fields must be set before SetNextRankRewardInfor runs, so an
 * outside call made before Start would find them empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndlessBotPanel : MonoBehaviour
{
    [SerializeField] Image _nextRankIcon;
    [SerializeField] Text _txtNextRankScore;

    [SerializeField] Transform _rewardSet;
    [SerializeField] EndlessRankReward _reward;
    /// <summary>
    /// Pool of reward slots, seeded in Init with the template slot so the template is reused as the
    /// first entry.
    /// </summary>
    [SerializeField] List<EndlessRankReward> _lsReward;

    [SerializeField] GameObject _rightPanel;
    [SerializeField] GameObject _leftPanel;
    [SerializeField] GameObject _maxRank;

    EndlessInfor _playerEInfor;
    List<EndlessRankInfor> _rankInfor;

    [ContextMenu("Init")]
    void Init()
    {
        // Clearing first keeps repeated runs of this editor menu from adding the template twice.
        _lsReward.Clear();
        _nextRankIcon = transform.Find("LeftPanel/NextRank/NextRankIcon").GetComponent<Image>();
        _txtNextRankScore = transform.Find("RightPanel/NextRankScoreSet/txtNextRankScore").GetComponent<Text>();
        _rewardSet = transform.Find("RightPanel/RewardSet").transform;
        _reward = _rewardSet.transform.Find("Reward").GetComponent<EndlessRankReward>();
        _rightPanel = transform.Find("RightPanel").gameObject;
        _leftPanel = transform.Find("LeftPanel").gameObject;
        _maxRank = transform.Find("MaxRank").gameObject;

        _lsReward.Add(_reward);
    }
    private void Start()
    {
        CacheData();
        SetNextRankRewardInfor();
    }

    private void CacheData()
    {
        _playerEInfor = GameData.Instance.PlayerInfo.PLayerEndlessInfor;
        _rankInfor = GameData.Instance.EndlessData.RankInfor;
    }

    private void GetNextRankInfor()
    {
        _nextRankIcon.sprite = _rankInfor[_playerEInfor.CurRank + 1].RankIcon;
        GameHelper.SetSizeFollowHeight(_nextRankIcon, 90);
        // The format string writes nothing for zero, so a rank whose needed score is 0 shows blank
        // text.
        _txtNextRankScore.text = string.Format("{0:##,###}", _rankInfor[_playerEInfor.CurRank + 1].NeededScore);
    }

    private void SetNextRankReward()
    {
        // Hides every pooled slot first, so slots left from a rank with more rewards do not stay
        // visible.
        _lsReward.ForEach(item => item.gameObject.SetActive(false));
        for (int i = 0; i < _rankInfor[_playerEInfor.CurRank + 1].Rewards.Count; i++)
        {
            var rankReward = GameConfig.Instance.ItemPool(_reward, _lsReward, _rewardSet);
            // Id is the index into the next rank's Rewards list, which GetNextRankReward reads
            // back.
            rankReward.Id = i;
            rankReward.GetNextRankReward();
        }
    }

    public void SetNextRankRewardInfor()
    {
        // With 5 ranks, a CurRank of 4 is the top and shows only MaxRank, while a CurRank of 3
        // fills the panels from rank 4. This check is what keeps CurRank + 1 inside the list in
        // the branch below.
        if (_playerEInfor.CurRank >= _rankInfor.Count - 1)
        {
            _leftPanel.SetActive(false);
            _rightPanel.SetActive(false);
            _maxRank.SetActive(true);
        }
        else
        {
            _leftPanel.SetActive(true);
            _rightPanel.SetActive(true);
            _maxRank.SetActive(false);
            GetNextRankInfor();
            SetNextRankReward();
        }
    }
}
