/*
 * Lists a row for every rank after the first and frames the row of the player's current rank.
 * Start builds the rows once from a template, then places the frame; later enables only move it.
 */
using Sydelio.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankDescriptionPopup : MonoBehaviour
{
	[SerializeField]
	private RankDescription _rankdes;

	[SerializeField]
	private VerticalLayoutGroup _vertical;

	[SerializeField]
	private Transform _bound;

	private bool isLoaded;

	private void OnEnable()
	{
		// OnEnable runs before Start on first activation, so the flag keeps the frame from being
		// placed before the rows exist.
		if (isLoaded)
		{
			SetBound();
		}
	}

	private void Start()
	{
		InitItem();
		InitData();
		isLoaded = true;
		SetBound();
	}

	private void InitItem()
	{
		List<RankInfo> infos = MonoService<GameData>.Instance.RankData.Infos;
		// Rows needed are one fewer than ranks: 6 ranks with only the template present make 4
		// copies, giving 5 rows.
		int copyCount = infos.Count - _rankdes.transform.parent.childCount - 1;
		for (int i = 0; i < copyCount; i++)
		{
			UnityEngine.Object.Instantiate(_rankdes, _rankdes.transform.parent);
		}
	}

	private void InitData()
	{
		List<RankInfo> infos = MonoService<GameData>.Instance.RankData.Infos;
		Transform parent = _rankdes.transform.parent;
		for (int i = 1; i < infos.Count; i++)
		{
			parent.GetChild(i - 1).GetComponent<RankDescription>().SetData(infos[i]);
		}
	}

	private void SetBound()
	{
		int rankIndex = MonoService<GameData>.Instance.GetRankIndex();
		if (rankIndex == 0)
		{
			_bound.gameObject.SetActive(false);
			return;
		}
		_bound.gameObject.SetActive(true);
		// Row rankIndex - 1 shows the current rank, since row i - 1 holds rank i.
		_bound.parent = _rankdes.transform.parent.GetChild(rankIndex - 1);
		_bound.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
	}
}
