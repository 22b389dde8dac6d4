/*
 * Lets the player pick a boss level from a tilted scroll of buttons laid along a DOTween path.
 * InitLevelItems, run from the context menu, builds the buttons from one template and places them
 * on the path, then CreateDots lays a dotted trail and hands dots to levels. At play, Start drops
 * the path and dot template and selects the first level; a click sets the game state and starts
 * the game through a callback given to the selection marker.
 */
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelBossPage : PageBase
{
	public static SelectLevelBossPage Instance;

	[SerializeField]
	private RectTransform _group;

	[SerializeField]
	private GameObject _levelItemPrefab;

	[SerializeField]
	private GameObject _dotPrefab;

	[SerializeField]
	private DOTweenPath _levelPath;

	public List<LevelItemUI> Levels;

	[Header("SELECT")]
	[SerializeField]
	private RectTransform _selectRect;

	[SerializeField]
	private LevelSelectMark _levelSelectMark;

	[SerializeField]
	private Sprite _bossLevelSprite;

	public override void Awake()
	{
		Instance = this;
		base.Awake();
		transform.Find("Scroll").eulerAngles = new Vector3(38f, 0f, 0f);
	}

	private void Start()
	{
		// Both objects are used only by the layout methods below, so they are removed at play.
		UnityEngine.Object.Destroy(_levelPath.gameObject);
		UnityEngine.Object.Destroy(_dotPrefab.gameObject);
		SetSelect(Levels[0], null);
	}

	public override void ShowPage()
	{
		base.ShowPage();
	}

	public void LevelItemClicked(LevelItemUI levelItem)
	{
		if (!UIManager.IsLockClick)
		{
			Service<GamePlayState>.Instance.ModePlay = ModePlay.Normal;
			SoundController.Instance.RunClickSound();
			// The level number is the button's sibling index, which matches the order
			// InitLevelItems created them in.
			Service<GamePlayState>.Instance.CurrentLevelSelect = levelItem.transform.GetSiblingIndex();
			SetSelect(levelItem, delegate
			{
				HideToNextToNewPage();
				GameController.Instance.StartGame(-2, -2, -2);
				UIManager.Instance.TopBarController.gameObject.SetActive(false);
			});
		}
	}

	public override void HideToBackToPrePage()
	{
		if (!UIManager.IsLockClick)
		{
			base.HideToBackToPrePage();
		}
	}

	public void SetSelect(LevelItemUI levelItem, Action callBack)
	{
		_selectRect.SetParent(levelItem.GetComponent<RectTransform>());
		_selectRect.anchoredPosition = Vector2.zero;
		_levelSelectMark.SetSelectBossLevel(callBack);
	}

	[ContextMenu("InitLevelItems")]
	private void InitLevelItems()
	{
		Levels.Clear();
		Transform parent = _levelItemPrefab.transform.parent;
		// Always removes child 1 so the template at index 0 survives; i bounds the loop to the
		// starting count.
		for (int i = parent.childCount; parent.childCount > 1 && i > 0; i--)
		{
			UnityEngine.Object.DestroyImmediate(parent.GetChild(1).gameObject);
		}
		// The template itself becomes level 1; NumBossOffGame - 1 clones follow, keeping their
		// world positions.
		Levels.Add(_levelItemPrefab.GetComponent<LevelItemUI>());
		int numBossOffGame = UnityEngine.Object.FindObjectOfType<GameConfig>().NumBossOffGame;
		for (int i = 1; i < numBossOffGame; i++)
		{
			Levels.Add(UnityEngine.Object.Instantiate(_levelItemPrefab, parent, true).GetComponent<LevelItemUI>());
		}
		if (_levelPath.wps.Count > 0)
		{
			_levelPath.transform.position = _levelPath.wps[0];
		}
		// With one waypoint per level each button sits on its waypoint and also gets its index,
		// name, boss sprite and native size; otherwise only label and position are set.
		if (_levelPath.wps.Count == numBossOffGame)
		{
			for (int j = 0; j < numBossOffGame; j++)
			{
				Vector3 waypoint = _levelPath.wps[j];
				Levels[j].Level = j;
				Levels[j].transform.position = new Vector3(waypoint.x, waypoint.y, transform.position.z);
				Levels[j].TxtLevel.text = (j + 1).ToString();
				Levels[j].name = "Level " + (j + 1);
				Levels[j].GetComponent<Image>().sprite = _bossLevelSprite;
				Levels[j].GetComponent<Image>().SetNativeSize();
			}
		}
		else
		{
			Tween tween = _levelPath.transform.DOPath(_levelPath.wps.ToArray(), 0.01f, PathType.Linear);
			tween.ForceInit();
			for (int k = 0; k < numBossOffGame; k++)
			{
				// Samples at even fractions k / n, so 4 levels sit at 0, 0.25, 0.5 and 0.75 and
				// the path end gets no button.
				Vector3 point = tween.PathGetPoint((float)k / numBossOffGame);
				Levels[k].TxtLevel.text = (k + 1).ToString();
				Levels[k].transform.position = new Vector3(point.x, point.y, transform.position.z);
			}
		}
		CreateDots();
		// The content height reaches 300 units past the last button's anchored y.
		_group.sizeDelta = new Vector2(_group.rect.width, Levels[Levels.Count - 1].GetComponent<RectTransform>().anchoredPosition.y + 300f);
	}

	/// <summary>
	/// Rebuilds the trail: keeps only the dot template, places about 1.8 dots per unit of path
	/// length, gives each dot to a level by waypoint segment, and deletes dots lying on a button.
	/// </summary>
	private void CreateDots()
	{
		Transform parent = _dotPrefab.transform.parent;
		for (int i = parent.childCount; parent.childCount > 1 && i > 0; i--)
		{
			UnityEngine.Object.DestroyImmediate(parent.GetChild(1).gameObject);
		}
		foreach (LevelItemUI level in Levels)
		{
			level.Dots.Clear();
		}
		if (_levelPath.wps.Count > 0)
		{
			_levelPath.transform.position = _levelPath.wps[0];
		}
		DG.Tweening.Tween tween = _levelPath.transform.DOPath(_levelPath.wps.ToArray(), 1f, PathType.Linear);
		tween.ForceInit();
		// A path length of 10 gives 18 dots; a fractional count such as 18.9 yields 19, as both
		// loops run while the index is below it.
		float dotCount = tween.PathLength() * 1.8f;
		List<GameObject> dots = new List<GameObject>
		{
			_dotPrefab
		};
		for (int j = 1; j < dotCount; j++)
		{
			GameObject dot = UnityEngine.Object.Instantiate(_dotPrefab);
			dot.transform.SetParent(parent);
			dot.transform.localScale = Vector3.one;
			dots.Add(dot);
		}
		// currentIndex tracks the waypoint segment reached by the dot at fraction k / dotCount,
		// rising by at most one per dot; dots met before it reaches 3 join no level.
		int currentIndex = 1;
		List<float> wpsLength = new List<float>();
		for (int k = 0; k < dotCount; k++)
		{
			wpsLength.Clear();
			for (int j = 0; j < currentIndex; j++)
			{
				wpsLength.Add(_levelPath.path.wpLengths[j]);
			}
			if ((wpsLength.Sum() - _levelPath.path.wpLengths[1]) / tween.PathLength() < k / dotCount)
			{
				currentIndex++;
			}
			Vector3 point = tween.PathGetPoint(k / dotCount);
			dots[k].transform.position = new Vector3(point.x, point.y, transform.position.z);
			if (currentIndex - 3 >= 0)
			{
				Levels[currentIndex - 3].Dots.Add(dots[k].GetComponent<Image>());
			}
		}
		// Dots within 0.4 world units of a button are removed from that level's list and the
		// previous level's list, then destroyed.
		float radius = 0.4f;
		for (int l = 0; l < Levels.Count; l++)
		{
			LevelItemUI levelItem = Levels[l];
			List<Image> inRadiusThisLevelItem = levelItem.Dots.FindAll((Image s) => Vector2.Distance(levelItem.transform.position, s.transform.position) <= radius);
			if (inRadiusThisLevelItem.Count > 0)
			{
				foreach (Image dot in inRadiusThisLevelItem)
				{
					levelItem.Dots.Remove(dot);
					UnityEngine.Object.DestroyImmediate(dot.gameObject);
				}
			}
			if (l <= 0)
			{
				continue;
			}
			List<Image> inRadiusLastLevelItem = Levels[l - 1].Dots.FindAll((Image s) => Vector2.Distance(levelItem.transform.position, s.transform.position) <= radius);
			if (inRadiusLastLevelItem.Count > 0)
			{
				foreach (Image dot in inRadiusLastLevelItem)
				{
					Levels[l - 1].Dots.Remove(dot);
					UnityEngine.Object.DestroyImmediate(dot.gameObject);
				}
			}
		}
	}
}
