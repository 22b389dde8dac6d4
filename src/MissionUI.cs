/*
 * Draws one mission row from QuestController's progress and mission data and lets the player claim
 * its reward. SetMission picks the tier, sets the icon, texts, bar and button, and reorders the
 * row among its siblings; Claim is wired to the button only once the goal is reached.
 */
using Belmevia;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MissionUI : MonoBehaviour
{
	[SerializeField]
	private int _id;

	[SerializeField]
	private Image _iconReward;

	[SerializeField]
	private Image _progressBar;

	[SerializeField]
	private Text _txtAchieveContent;

	[SerializeField]
	private Text _txtProgressNumber;

	[SerializeField]
	private Text _txtNumberReward;

	[SerializeField]
	private ButtonAnimation _btaClaim;

	[SerializeField]
	private Text _txtClaim;

	private bool hasNotice;

	public void SetMission(int id)
	{
		_id = id;
		QuestProgress questProgress = QuestController.Instance.NewMissionProgress[_id];
		QuestData questData = QuestController.Instance.MissionData.Mission[_id];
		// Clamps to the last tier once progress passes every tier: with 3 tiers, progress level 3
		// or more uses Infor[2], while level 1 uses Infor[1].
		int tierIndex = questProgress.Lvl >= questData.Lvl ? questData.Lvl - 1 : questProgress.Lvl;
		QuestInfor questInfor = questData.Infor[tierIndex];
		// Only gold and gem set the icon; any other reward type keeps the sprite the image already
		// had.
		if (questInfor.RewardType == AllRewardType.Gold)
		{
			_iconReward.sprite = MonoService<GameData>.Instance.ImageData.GoldIcon;
		}
		else if (questInfor.RewardType == AllRewardType.Gem)
		{
			_iconReward.sprite = MonoService<GameData>.Instance.ImageData.GemIcon;
		}
		RectTransformExtend.ResizeIconReward(_iconReward.GetComponent<RectTransform>(), 40f);
		_txtNumberReward.text = questInfor.RewardNum.ToString();
		_txtAchieveContent.text = questInfor.Description;
		if (questProgress.Num >= questInfor.Needed)
		{
			_btaClaim.GetComponent<Image>().sprite = DataConfig.Instance.BtnItalicYellow;
			_progressBar.fillAmount = 1f;
			transform.SetAsFirstSibling();
			// Listeners are cleared first so repeated SetMission calls do not stack several claims
			// on one click.
			_btaClaim.onClick.RemoveAllListeners();
			_btaClaim.onClick.AddListener(delegate
			{
				Claim(questInfor);
			});
		}
		else
		{
			_btaClaim.GetComponent<Image>().sprite = DataConfig.Instance.BtnItalicGray;
			// For example, 3 of 10 fills the bar to 0.3.
			_progressBar.fillAmount = (float)questProgress.Num / questInfor.Needed;
			_btaClaim.onClick.RemoveAllListeners();
		}
		_txtProgressNumber.text = string.Format("{0} / {1}", questProgress.Num, questInfor.Needed);
		// A finished mission hides the button image, reads DONE and moves below every row,
		// overriding the move to the top above.
		if (questProgress.IsDone)
		{
			_btaClaim.GetComponent<Image>().color = Color.clear;
			_txtClaim.text = "DONE";
			_txtClaim.color = Color.green;
			transform.SetAsLastSibling();
			_btaClaim.interactable = false;
		}
		else
		{
			_btaClaim.GetComponent<Image>().color = Color.white;
			_txtClaim.text = "CLAIM";
			_txtClaim.color = new Color(50f / 255f, 50f / 255f, 50f / 255f);
			_btaClaim.interactable = true;
		}
	}

	/// <summary>
	/// Plays the reward fly animation from the icon, credits the reward, marks the mission claimed,
	/// then counts one step toward the clear-missions quest and refreshes the page notice.
	/// </summary>
	private void Claim(QuestInfor infor)
	{
		EffectCurrency.Instance.IconFlow(this._iconReward.transform.position, infor.RewardNum, (TypeReward)infor.RewardType);
		MonoService<GameData>.Instance.PlayerInfo.GetAllRewardType(infor.RewardType, -1, infor.RewardNum, ChangeCurrencyArea.Quest);
		QuestController.Instance.MissionClaim(_id);
		QuestController.Instance.AddMissionProgress(QuestType.ClearMisson, -1, 1, true);
		UIManager.Instance.MissionPage.CheckNotice();
	}
}
