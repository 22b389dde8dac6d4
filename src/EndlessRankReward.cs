/*
 * Fills one reward slot with an icon and a count, taken from the next rank's rewards, a given
 * reward list, the game-over reward icons or a rank-up treasure. Id chooses the list entry in the
 * first two cases.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndlessRankReward : MonoBehaviour
{
    [SerializeField] int _id;

    [SerializeField] Image _icon;
    [SerializeField] Text _txtNum;

    public int Id { get => _id; set => _id = value; }

    [ContextMenu("Init")]
    void Init()
    {
        _icon = transform.Find("Icon").GetComponent<Image>();
        _txtNum = transform.Find("txtNumber").GetComponent<Text>();
    }

    /// <summary>
    /// Variant for slots whose Image sits on the object itself and not on an Icon child.
    /// </summary>
    [ContextMenu("Init for box up rank")]
    void InitForBox()
    {
        _icon = transform.GetComponent<Image>();
        _txtNum = transform.Find("txtNumber").GetComponent<Text>();
    }

    public void GetNextRankReward()
    {
        var playerEInfor = GameData.Instance.PlayerInfo.PLayerEndlessInfor;
        // Needs CurRank + 1 to be a valid rank, which EndlessBotPanel checks before it calls this.
        var reward = GameData.Instance.EndlessData.RankInfor[playerEInfor.CurRank + 1].Rewards[_id];
        _icon.sprite = reward.Icon;
        _txtNum.text = reward.Number.ToString();
    }
    public void GetReward(List<EndlessRewardInfor> lsReward)
    {
        var reward = lsReward[_id];
        _icon.sprite = reward.Icon;
        _txtNum.text = reward.Number.ToString();
        // Bomb rewards are sized to a height of 100, and all other rewards to 80.
        GameHelper.SetSizeFollowHeight(_icon, reward.Type == EndlessRewardType.Bomb ? 100 : 80);
    }

    public void GetGameOverReward(int iconId, int number)
    {
        _icon.sprite = GameData.Instance.EndlessData.RewardIcons[iconId];
        // Icon slot 5 is drawn at a height of 120, and all other slots at 100.
        GameHelper.SetSizeFollowHeight(_icon, iconId == 5 ? 120 : 100);
        _txtNum.text = number.ToString();
    }

    public void GetUpRankReward(Sprite icon, int number, TreasureType treasureType)
    {
        _icon.sprite = icon;
        _txtNum.text = number.ToString();
        // Here Id holds the treasure type's value instead of a list position.
        _id = (int)treasureType;
    }
}
