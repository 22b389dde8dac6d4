/*
 * Shows one endless skip item, indexed by _id in both the player's owned counts and the skip item
 * definitions, and toggles it as the chosen item in GamePlayState.EndlessSkipItemId. Pressing and
 * releasing the pointer shows and hides a description of the waves and score it adds.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Sydelio;


public class EndlessSkipItemUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	[SerializeField] private int _id;
	[SerializeField] private Text _txtWave;
	[SerializeField] private Text _txtNumber;
	[SerializeField] private ButtonAnimation _btnSelect;


	[ContextMenu("Init")]
	private void Init()
	{
		_txtNumber = transform.Find("txtNumber").GetComponent<Text>();
		_txtWave = transform.Find("Icon/txtWave").GetComponent<Text>();
		_btnSelect = transform.GetComponent<ButtonAnimation>();
	}

	private void Start()
	{
		_btnSelect.onClick.AddListener(OnBtnSelectClick);
	}

	/// <summary>
	/// Refreshes the owned count and wave text every time the item becomes visible.
	/// </summary>
	private void OnEnable()
	{
		SetItem();
	}

	private void SetItem()
	{
		_txtNumber.text = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.SkipItemNumber[_id].ToString();
		_txtWave.text = MonoService<GameData>.Instance.EndlessData.SkipItems[_id].Wave.ToString();
	}

	private void OnBtnSelectClick()
	{
		// Only an owned item can be selected; tapping the selected item again deselects it and
		// stores -1, while tapping another item replaces the selection.
		if (MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.SkipItemNumber[_id] > 0)
		{
			SelectItemStartGameUI skipItemSelectUI = UIManager.Instance.StartPage.ItemPage;

			if (Service<GamePlayState>.Instance.EndlessSkipItemId == _id)
			{
				skipItemSelectUI.SetEndlessItemSelect(false, transform);
				Service<GamePlayState>.Instance.EndlessSkipItemId = -1;
			}
			else
			{
				skipItemSelectUI.SetEndlessItemSelect(true, transform);
				Service<GamePlayState>.Instance.EndlessSkipItemId = _id;
			}
		}

		Debug.Log(Service<GamePlayState>.Instance.EndlessSkipItemId);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		EndlessSkipItem skipItem = MonoService<GameData>.Instance.EndlessData.SkipItems[_id];
        // For Wave 5 and Score 200 the text reads "+ 5 waves" and then "+200 scores" on the next
        // line.
        UIManager.Instance.StartPage.ItemPage.SetItemInfor(transform,true, string.Format("+ {0} waves\n+{1} scores",skipItem.Wave,skipItem.Score));
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		EndlessSkipItem skipItem = MonoService<GameData>.Instance.EndlessData.SkipItems[_id];
		UIManager.Instance.StartPage.ItemPage.SetItemInfor(transform,false, string.Format("+ {0} waves\n+{1} scores",skipItem.Wave,skipItem.Score));
	}
}
