/*
 * On each enable, shows the current rank's icon and name, the player's level, and LP progress
 * toward the next rank, all read from GameData.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoRank : MonoBehaviour
{
	[SerializeField]
	private Text _name;

	[SerializeField]
	private Text _rank;

	[SerializeField]
	private Text _level;

	[SerializeField]
	private Text _textProgress;

	[SerializeField]
	private Image _currentRank;

	[SerializeField]
	private Image _nextRank;

	[SerializeField]
	private Image _currentProgress;

	private void OnEnable()
	{
		RankInfo rankInfo = MonoService<GameData>.Instance.GetRankInfo();
		RankInfo nextRank = MonoService<GameData>.Instance.GetNextRank();
		_currentRank.sprite = rankInfo.Icon;
		// A rank with no icon is drawn transparent rather than as a plain white rectangle.
		_currentRank.color = ((rankInfo.Icon == null) ? DataConfig.Instance.AlphaZeroColor : Color.white);
		_rank.text = rankInfo.Name;
		// The stored level is shown one higher, so level 0 reads as 1.
		_level.text = (MonoService<GameData>.Instance.PlayerInfo.CurrentLevel + 1).ToString();
		if (nextRank != null)
		{
			_nextRank.color = Color.white;
			_nextRank.sprite = nextRank.Icon;
			float rankLpRange = nextRank.Lp - rankInfo.Lp;
			float lpIntoRank = MonoService<GameData>.Instance.PlayerInfo.CurrentLp - rankInfo.Lp;
			// Progress is measured within the current rank: ranks at 100 and 300 LP with 250
			// current LP fill 150 / 200 = 0.75.
			_currentProgress.fillAmount = lpIntoRank / rankLpRange;
			_textProgress.text = MonoService<GameData>.Instance.PlayerInfo.CurrentLp + " / " + nextRank.Lp;
		}
		else
		{
			// At the top rank the next icon is hidden and the bar stays full.
			_nextRank.color = DataConfig.Instance.AlphaZeroColor;
			_currentProgress.fillAmount = 1f;
			_textProgress.text = string.Empty;
		}
	}
}
