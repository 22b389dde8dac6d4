using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The endless rewards list: every rank with the score it needs and what it pays, opened from
/// the lobby's rank icon and closed by back.
/// </summary>
public class EndlessShowRewardInfor : MonoBehaviour
{
    [SerializeField] private Text _txtRanks;
    [SerializeField] private Transform _rewardSet;
    [SerializeField] private EndlessRankReward _reward;
    [SerializeField] private List<EndlessRankReward> _lsReward;

    private void OnEnable()
    {
        List<EndlessRankInfor> rankInfor = GameData.Instance.EndlessData.RankInfor;
        int curRank = GameData.Instance.PlayerInfo.PLayerEndlessInfor.CurRank;

        string ranks = "";
        _lsReward.ForEach(item => item.gameObject.SetActive(false));
        for (int i = 1; i < rankInfor.Count; i++)
        {
            ranks += string.Format("{0}{1}: {2:##,###}\n", i <= curRank ? "* " : "", rankInfor[i].Title.ToUpper(), rankInfor[i].NeededScore);
            for (int j = 0; j < rankInfor[i].Rewards.Count; j++)
            {
                var rankReward = GameConfig.Instance.ItemPool(_reward, _lsReward, _rewardSet);
                rankReward.Id = j;
                rankReward.GetReward(rankInfor[i].Rewards);
            }
        }
        _txtRanks.text = ranks;
    }
}
