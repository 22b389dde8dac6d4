/*
 * Drives two panels of one popup: a backup-reward panel that sums up the last endless run, and an
 * up-rank panel that totals the rewards for newly reached ranks. ShowBackupReward fills the backup
 * panel from GameData's BackupData and adjusts the stored score; its claim button pays out, clears
 * the run data, refreshes the endless page and saves. ShowUpRank, reached after the rank-up
 * animation, sums coin, gem and box rewards per type in _dicReward across every rank gained; its
 * claim button grants those totals, clears the dictionary and returns the rank icon. Init must be
 * run from the context menu to wire the serialized references before Start adds the listeners.
 */
using Sydelio.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class EndlessRewardPopup : MonoBehaviour
{
	#region Defaut Backup
	[SerializeField] private GameObject _backupReward;
	[SerializeField] private GameObject _upRank;

	[Header("for back up")]
	[SerializeField] private EndlessRankReward _reward;
	[SerializeField] private Transform _rewardList;
	[SerializeField] private Text _txtRound;
	[SerializeField] private Text _txtBestRound;
	[SerializeField] private Text _txtCoin;
	[SerializeField] private Text _txtScore;
	[SerializeField] private Text _txtScoreSub;
	[SerializeField] private ButtonAnimation _btnClaimBackup;

	[Header("for up rank")]
	[SerializeField] private ButtonAnimation _btnClaimUpRank;
	[SerializeField] private Text _txtGem;
	[SerializeField] private Text _txtCoinUpRank;
	[SerializeField] private Text _txtReward;
	[SerializeField] private Image _rewardIcon;
	[SerializeField] private Transform _rankIcon;
	[SerializeField] private EndlessRankReward _boxReward;
	[SerializeField] private List<EndlessRankReward> _lsBox;
	[HideInInspector] public Vector2 RankPos;

	#endregion

	[ContextMenu("Init")]
	private void Init()
	{
		_backupReward = transform.Find("BackupRewardPopup").gameObject;
		_upRank = transform.Find("UpRankPopup").gameObject;

		_rewardList = _backupReward.transform.Find("RewardList").transform;
		_reward = _rewardList.transform.Find("Reward").GetComponent<EndlessRankReward>();

		_txtBestRound = _backupReward.transform.Find("TxtSet/txtBestRound").GetComponent<Text>();
		_txtCoin = _backupReward.transform.Find("TxtSet/txtCoin").GetComponent<Text>();
		_txtRound = _backupReward.transform.Find("TxtSet/txtRound").GetComponent<Text>();
		_txtScore = _backupReward.transform.Find("TxtSet/txtScore").GetComponent<Text>();
		_txtScoreSub = _txtScore.transform.Find("txtSub").GetComponent<Text>();
		_btnClaimBackup = _backupReward.transform.Find("btnClaim").GetComponent<ButtonAnimation>();

		_btnClaimUpRank = _upRank.transform.Find("btnClaim").GetComponent<ButtonAnimation>();
		_txtGem = _upRank.transform.Find("RewardList/Gem/txtNumber").GetComponent<Text>();
		_txtCoinUpRank = _upRank.transform.Find("RewardList/Coin/txtNumber").GetComponent<Text>();
		_rankIcon = _upRank.transform.Find("icon").transform;
		_boxReward = _upRank.transform.Find("RewardList/BoxSet/Box").GetComponent<EndlessRankReward>();
		_lsBox.Add(_boxReward);
	}

	private void Start()
	{
		// RankPos is the world position that the top panel's DoUpRank animation flies the rank
		// icon to, so it is captured once here from the placed icon.
		RankPos = _rankIcon.position;
		_btnClaimBackup.onClick.AddListener(OnBackupClaimClick);
		_btnClaimUpRank.onClick.AddListener(OnUpRankClaimClick);
	}

	#region Define Dictionary

	/// <summary>
	/// Running total per reward type for the current up-rank display; SetCurrency and SetBox add
	/// into it, and OnUpRankClaimClick pays it out and clears it.
	/// </summary>
	private Dictionary<EndlessRewardType, int> _dicReward = new Dictionary<EndlessRewardType, int>();
	#endregion

	#region Back up

	/// <summary>
	/// Index 0 of EndlessReward is shown separately as coins, and the loop covers indices 1 through
	/// Count-2. The first positive entry reuses the _reward template in place and each later one
	/// instantiates a copy under _rewardList, so three positive entries show the template plus two
	/// clones.
	/// </summary>
	private void ShowReward()
	{
		bool isTemplateUsed = false;
		bool hasReward = false;
		for (int i = 1; i < MonoService<GameData>.Instance.BackupData.EndlessReward.Count - 1; i++)
		{
			if (MonoService<GameData>.Instance.BackupData.EndlessReward[i] > 0)
			{
				EndlessRankReward child;
				if (!isTemplateUsed)
				{
					child = _reward;
					isTemplateUsed = true;
				}
				else
				{
					child = Instantiate(_reward, _rewardList);
				}
				child.GetGameOverReward(i, MonoService<GameData>.Instance.BackupData.EndlessReward[i]);
				hasReward = true;
			}
		}

		// With no positive entry the unused template would still be visible, so it is hidden.
		if (!hasReward)
		{
			_reward.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Show backup reward when you back from game. Including your reward in each wave from last game.
	/// </summary>
	public void ShowBackupReward()
	{
		BackupData data = MonoService<GameData>.Instance.BackupData;

		gameObject.SetActive(true);
		_backupReward.SetActive(true);
		ShowReward();

		// Runs before BestWave is read, both for the displayed best round and for the score
		// comparison below.
		MonoService<GameData>.Instance.PlayerInfo.EndlessCheckBestRound();
		_txtCoin.text = data.EndlessReward[0].ToString();
		_txtRound.text = data.EndlessRound.ToString();
		_txtBestRound.text = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.BestWave.ToString();

		// The displayed score is also written back to data.EndlessScore, and that adjusted value
		// is what the claim adds to TotalScore. Quitting the app zeroes it; matching or beating
		// the best wave keeps it whole; otherwise 30% is kept, rounded up, so 1000 becomes 300 and
		// 333 becomes 100.
		if (data.EndlessIsQuitApp)
		{
			data.EndlessScore = 0;
			_txtScore.text = data.EndlessScore.ToString();
			_txtScoreSub.gameObject.SetActive(true);
			_txtScoreSub.text = "(-100%)";
		}
		else if (data.EndlessRound >= MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.BestWave)
		{
			_txtScore.text = string.Format("{0:##,###}", data.EndlessScore);
			_txtScoreSub.gameObject.SetActive(false);
		}
		else
		{
			_txtScoreSub.gameObject.SetActive(true);
			_txtScoreSub.text = "(-70%)";
			data.EndlessScore = Mathf.CeilToInt(data.EndlessScore * 0.3f);
			_txtScore.text = string.Format("{0:##,###}", data.EndlessScore);
		}
	}

	private void OnBackupClaimClick()
	{
		BackupData data = MonoService<GameData>.Instance.BackupData;

		data.EarnEndlessReward();
		// Added before ClearEndless so that the score adjusted by ShowBackupReward is still
		// present.
		MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.TotalScore += data.EndlessScore;
		data.ClearEndless();
		_backupReward.SetActive(false);
		gameObject.SetActive(false);
		UIManager.Instance.EndlessPage.Top.SetInforInBackup();
		UIManager.Instance.EndlessPage.CheckUpRank();

		MonoService<GameData>.Instance.PlayerInfo.SaveData();
	}
	#endregion

	#region Up Rank	

	public void ShowUpRank(int rankBeforeUp)
	{
		gameObject.SetActive(true);
		_upRank.SetActive(true);
		SetReward(rankBeforeUp);
	}

	/// <summary>
	/// Matches a box by comparing its Id with the treasure type's integer value.
	/// </summary>
	private EndlessRankReward FindEarnedBox(TreasureType type)
	{
		return _lsBox.Find(box => box.Id == (int)type);
	}

	private static System.Action<EndlessRankReward> sc;

	/// <summary>
	/// The first reward of a type takes a box from the pool under _boxReward's parent; later
	/// rewards of that type find the same box and update it, so the box always shows the running
	/// total from _dicReward.
	/// </summary>
	private void SetBox(Sprite icon, int number, EndlessRewardType rewardType, TreasureType treasureType)
	{
		EndlessRankReward child;
		if (!_dicReward.ContainsKey(rewardType))
		{
			_dicReward.Add(rewardType, number);
			child = GameConfig.Instance.ItemPool(_boxReward, _lsBox, _boxReward.transform.parent);
		}
		else
		{
			child = FindEarnedBox(treasureType);
			_dicReward[rewardType] += number;
		}

		child.GetUpRankReward(icon, _dicReward[rewardType], treasureType);
	}

	private void SetCurrency(Text txtCurrency, EndlessRewardType type, int number)
	{
		if (!_dicReward.ContainsKey(type))
		{
			_dicReward.Add(type, number);
		}
		else
		{
			_dicReward[type] += number;
		}
		txtCurrency.text = _dicReward[type].ToString();
	}

	/// <summary>
	/// Sums the rewards of every rank after rankBeforeUp up to and including the current one, so
	/// going from rank 2 to 4 adds ranks 3 and 4. All boxes are hidden first so that only the types
	/// earned this time reappear.
	/// </summary>
	private void SetReward(int rankBeforeUp)
	{
		int curRank = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.CurRank;

		_lsBox.ForEach(box => box.gameObject.SetActive(false));
		for (int i = rankBeforeUp + 1; i < curRank + 1; i++)
		{
			List<EndlessRewardInfor> rewards = MonoService<GameData>.Instance.EndlessData.RankInfor[i].Rewards;

			for (int j = 0; j < rewards.Count; j++)
			{
				// Reward types not listed in these cases are ignored.
				switch (rewards[j].Type)
				{
					case EndlessRewardType.Coin:
						SetCurrency(_txtCoinUpRank, EndlessRewardType.Coin, rewards[j].Number);
						break;

					case EndlessRewardType.Gem:
						SetCurrency(_txtGem, EndlessRewardType.Gem, rewards[j].Number);
						break;

					case EndlessRewardType.BadBox:
						SetBox(rewards[j].Icon, rewards[j].Number, EndlessRewardType.BadBox, TreasureType.Bad);
						break;

					case EndlessRewardType.NormalBox:
						SetBox(rewards[j].Icon, rewards[j].Number, EndlessRewardType.NormalBox, TreasureType.Normal);
						break;

					case EndlessRewardType.GoodBox:
						SetBox(rewards[j].Icon, rewards[j].Number, EndlessRewardType.GoodBox, TreasureType.Good);
						break;
				}
			}
		}
	}

	/// <summary>
	/// Absent types yield 0, so the claim below can grant every type without checking.
	/// </summary>
	private int TryGetValue(EndlessRewardType type)
	{
		return _dicReward.ContainsKey(type)? _dicReward[type] : 0;
	}

	private void OnUpRankClaimClick()
	{
		MonoService<GameData>.Instance.PlayerInfo.AddGold(TryGetValue(EndlessRewardType.Coin));
		MonoService<GameData>.Instance.PlayerInfo.AddGem(TryGetValue(EndlessRewardType.Gem));

		MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Bad, TryGetValue(EndlessRewardType.BadBox));
		MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Normal, TryGetValue(EndlessRewardType.NormalBox));
		MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Good, TryGetValue(EndlessRewardType.GoodBox));
		MonoService<GameData>.Instance.Inventory.SaveData();
		// Cleared after payout so the next rank-up starts from zero instead of adding onto these
		// totals.
		_dicReward.Clear();
		gameObject.SetActive(false);
		_upRank.SetActive(false);
		_rewardIcon.gameObject.SetActive(false);
		// Returns the rank icon, which DoUpRank reparented to this popup, to the top panel.
		UIManager.Instance.EndlessPage.Top.MoveRankIconToStartPos();
		UIManager.Instance.EndlessPage.Bot.SetNextRankRewardInfor();
	}
	#endregion
}
