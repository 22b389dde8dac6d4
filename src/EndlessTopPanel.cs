/*
 * Shows the player's endless rank icon, rank title, total score and best wave, and plays the
 * rank-up sequence. DoUpRank, run as a coroutine, lifts the rank icon out of the panel and
 * animates it to the screen centre and through a shine. It then commits the new rank and saves,
 * flies the icon to the reward popup's RankPos and opens that popup. MoveRankIconToStartPos later
 * puts the icon back at the position recorded in Start, and SetInforInBackup refreshes only the
 * score and wave after a backup claim.
 */
using Sydelio.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EndlessTopPanel : MonoBehaviour
{
	#region Default

	[SerializeField] private Image _rankIcon;
	[SerializeField] private Image _upRankIcon;
	[SerializeField] private GameObject _inforIcon;
	[SerializeField] private Text _txtRankName;
	[SerializeField] private Text _txtScore;
	[SerializeField] private Text _txtWave;

	[Header("for up rank")]
	[SerializeField] private Sprite _wingEffect;
	[SerializeField] private Sprite _goldWingEffect;
	private Vector2 _startPos;

	#endregion

	[ContextMenu("Init")]
	private void Init()
	{
		_rankIcon = transform.Find("RankIcon").GetComponent<Image>();
		_txtRankName = transform.Find("TxtInfor/RankName").GetComponent<Text>();
		_txtScore = transform.Find("TxtInfor/ScoreSet/txtScore").GetComponent<Text>();
		_txtWave = transform.Find("TxtInfor/WaveSet/txtWave").GetComponent<Text>();

		_upRankIcon = _rankIcon.transform.Find("UpRankIcon").GetComponent<Image>();
		_inforIcon = _rankIcon.transform.Find("InforIcon").gameObject;
	}

	private void Start()
	{
		// Recorded before any animation so that MoveRankIconToStartPos can restore the icon here.
		_startPos = _rankIcon.transform.position;
		GetAllInfor();
	}

	private void GetAllInfor()
	{
		EndlessInfor infor = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor;
		_rankIcon.sprite = MonoService<GameData>.Instance.EndlessData.RankInfor[infor.CurRank].RankIcon;
		_rankIcon.SetNativeSize();

		string title = MonoService<GameData>.Instance.EndlessData.RankInfor[infor.CurRank].Title.ToString();
		_txtRankName.text = title.ToUpper();

		// The custom format prints nothing for zero, hence the explicit "0".
		_txtScore.text = infor.TotalScore > 0 ? string.Format("{0:##,###}", infor.TotalScore) : "0";
		_txtWave.text = infor.BestWave.ToString();
	}

	private void ChangeUpRankEffect()
	{
		int curRank = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.CurRank;
		// Ranks below 4 leave the current sprite unchanged; ranks 4 to 6 and above 7 get the wing,
		// and rank 7 gets the gold wing. CurRank is read before DoUpRank assigns the new rank.
		if (curRank >= 4)
		{
			_upRankIcon.sprite = _wingEffect;
			if (curRank == 7)
			{
				_upRankIcon.sprite = _goldWingEffect;
			}
			_upRankIcon.SetNativeSize();
		}
	}

	public IEnumerator DoUpRank(int rankBeforeUp, int tempCurRank)
	{
		float toCenterTime = 1.5f;
		float shineTime = 2.5f;

		UIManager.Instance.EndlessPage.RewardPopup.gameObject.SetActive(true);
		// Reparenting to the page and moving to last sibling draws the icon above the other page
		// content while it is outside the panel.
		_rankIcon.transform.SetParent(UIManager.Instance.EndlessPage.transform);
		_rankIcon.transform.SetAsLastSibling();
		_inforIcon.SetActive(false);

		_rankIcon.transform.DOScale(1.5f, toCenterTime);
		// Vector3.zero is the world origin, the target while the icon scales to 1.5 over 1.5
		// seconds.
		_rankIcon.transform.DOMove(Vector3.zero, toCenterTime);
		yield return Yielders.Get(toCenterTime);

		_rankIcon.transform.DOShakePosition(shineTime, 20f,20,90);
		_rankIcon.transform.DOShakeRotation(shineTime, 20f,20);
		ChangeUpRankEffect();
		_upRankIcon.DOColor(Color.white, shineTime);
		_rankIcon.DOColor(Color.clear, shineTime);
		yield return Yielders.Get(shineTime);

		UIManager.Instance.EndlessPage.UpRankEffect.SetActive(true);
		// The new rank is only committed and saved here, after 4 seconds of animation.
		MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.CurRank = tempCurRank;
		MonoService<GameData>.Instance.PlayerInfo.SaveData();
		_rankIcon.sprite = MonoService<GameData>.Instance.EndlessData.RankInfor[MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.CurRank].RankIcon;
		_rankIcon.SetNativeSize();
		_upRankIcon.DOColor(Color.clear, shineTime);
		_rankIcon.color = Color.white;
		yield return Yielders.Get(shineTime);

		// The whole sequence runs 1.5 + 2.5 + 2.5 + 1.5 = 8 seconds before the popup opens.
		_rankIcon.transform.DOMove(UIManager.Instance.EndlessPage.RewardPopup.RankPos, toCenterTime);
		yield return Yielders.Get(toCenterTime);

		UIManager.Instance.EndlessPage.RewardPopup.ShowUpRank(rankBeforeUp);
		// The icon stays under the popup until its claim calls MoveRankIconToStartPos.
		_rankIcon.transform.SetParent(UIManager.Instance.EndlessPage.RewardPopup.transform);
	}

	public void MoveRankIconToStartPos()
	{
		string title = MonoService<GameData>.Instance.EndlessData.RankInfor[MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.CurRank].Title.ToString();
		_txtRankName.text = title.ToUpper();

		_rankIcon.transform.SetParent(this.transform);
		_inforIcon.SetActive(true);

		UIManager.Instance.EndlessPage.UpRankEffect.SetActive(false);
		_rankIcon.transform.localScale = Vector3.one;
		_rankIcon.transform.position = _startPos;
	}

	public void SetInforInBackup()
	{
		EndlessInfor infor = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor;

		_txtScore.text = infor.TotalScore > 0 ? string.Format("{0:##,###}", infor.TotalScore) : "0";
		_txtWave.text = infor.BestWave.ToString();
	}
}
