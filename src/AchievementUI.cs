/*
 * Fills one achievement row from the quest controller's progress and config for a given index: it
 * picks the current tier, shows that tier's reward, description and progress, and switches the
 * claim button between claimable, in-progress and finished looks. SetAchievement also reorders the
 * list, moving claimable rows to the top of their parent and finished rows to the bottom. Claiming
 * plays a currency effect, grants the tier's reward, reports the claim to the quest controller and
 * refreshes the page's notice marker.
 */
using UnityEngine;
using UnityEngine.UI;
using Belmevia;

public class AchievementUI : MonoBehaviour
{
    [SerializeField]
    private int _id;
    [SerializeField]
    private Image _iconReward;
    [SerializeField]
    private Image _progressBar;
    [SerializeField]
    private Text _txtContentAchieve;
    [SerializeField]
    private Text _progressNumber;
    [SerializeField]
    private Text _numberReward;
    [SerializeField]
    private ButtonAnimation _btnClaim;
    [SerializeField]
    private Text _txtClaim;

    public void SetAchievement(int id)
    {
        _id = id;
        var infor = QuestController.Instance.AchievementProgress[_id];
        var data = QuestController.Instance.AchievementData.Achievement[_id];
        // Tier index to show: once progress Lvl reaches the configured Lvl it stays at the last
        // tier, e.g. data.Lvl 3 with infor.Lvl 3 gives 2, while infor.Lvl 1 gives 1.
        var currIdClaim = infor.Lvl >= data.Lvl ? data.Lvl - 1 : infor.Lvl;
        var questInfor = data.Infor[currIdClaim];
        // Only Gold and Gem set a sprite; any other reward type leaves whatever sprite the row
        // already had.
        if (questInfor.RewardType == AllRewardType.Gold)
        {
            _iconReward.sprite = GameData.Instance.ImageData.GoldIcon;
        }
        else if (questInfor.RewardType == AllRewardType.Gem)
        {
            _iconReward.sprite = GameData.Instance.ImageData.GemIcon;
        }
        _iconReward.GetComponent<RectTransform>().ResizeIconReward(40f);
        _numberReward.text = questInfor.RewardNum.ToString();
        _txtContentAchieve.text = questInfor.Description;
        if (infor.Num >= questInfor.Needed)
        {
            _btnClaim.GetComponent<Image>().sprite = DataConfig.Instance.BtnItalicYellow;
            _progressBar.fillAmount = 1f;
            // Claimable rows go to the top of the list.
            transform.SetAsFirstSibling();
            // Clearing first keeps refreshed rows from stacking several Claim callbacks; the
            // lambda captures this tier's data.
            _btnClaim.onClick.RemoveAllListeners();
            _btnClaim.onClick.AddListener(() => Claim(questInfor));
        }
        else
        {
            _btnClaim.GetComponent<Image>().sprite = DataConfig.Instance.BtnItalicGray;
            // The float cast avoids integer division, so 3 of 10 gives 0.3 rather than 0.
            _progressBar.fillAmount = (float)infor.Num / questInfor.Needed;
            _btnClaim.onClick.RemoveAllListeners();
        }
        _progressNumber.text = string.Format("{0} / {1}", infor.Num, questInfor.Needed);
        // Runs after the claim branch, so a finished row's SetAsLastSibling wins over an earlier
        // SetAsFirstSibling, and its button is hidden and disabled.
        if (infor.IsDone)
        {
            _btnClaim.GetComponent<Image>().color = Color.clear;
            _txtClaim.text = "DONE";
            _txtClaim.color = Color.green;
            transform.SetAsLastSibling();
            _btnClaim.interactable = false;
        }
        else
        {
            _btnClaim.GetComponent<Image>().color = Color.white;
            _txtClaim.text = "CLAIM";
            _txtClaim.color = new Color(50 / 255f, 50 / 255f, 50 / 255f, 1);
            _btnClaim.interactable = true;
        }
    }

    private void Claim(QuestInfor infor)
    {
        // The flying-icon effect starts at the reward icon, then the reward is granted with id -1
        // under the Quest currency area before the claim is recorded.
        EffectCurrency.Instance.IconFlow(_iconReward.transform.position, infor.RewardNum, (TypeReward)infor.RewardType);
        GameData.Instance.PlayerInfo.GetAllRewardType(infor.RewardType, -1, infor.RewardNum, ChangeCurrencyArea.Quest);
        QuestController.Instance.AchievementClaim(_id);
        UIManager.Instance.AchievementPage.CheckNotice();
    }
}
