/*
 * Upgrades a selected card by feeding it other inventory cards. SetMainData sets the card being
 * upgraded and AddItemToIngredient toggles ingredient cards. Each change calls UpdateUIUpgrade,
 * which first totals ingredient exp and gold in CalculateNextLevel and then previews the result on
 * two exp bars. ButtonUpgrade spends the gold, applies the exp and any level-ups to the card and
 * the stored player data, removes the ingredient cards from the inventory, and plays
 * AnimationUpgrade. The animation's callback clears the ingredients, refreshes the preview,
 * unlocks clicks and saves the inventory.
 */
using System;
using System.Collections.Generic;
using Sydelio.Common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CardUpgradePanel : MonoBehaviour
{
	[Header ("Information of card")]
	public Text NextLevel;
	public Text CurrentLevel;
	public Text CurrentExp;
	public RectTransform CurrentExpBar;
	public RectTransform NextExpBar;
	public Text DescriptionNext;
	public Text Description;
	public Text Cost;

	public CardInfo cardDefault;

	[Header ("Main Item")]
	public ItemShow MainItem;

	public ItemShow[] IngredienItemShows;
	/// <summary>
	/// Chosen ingredients in slot order; slot i of IngredienItemShows shows entry i, and any slot
	/// past the end of the list shows cardDefault.
	/// </summary>
	private List<IItemShowable> _ingredientItems;

	[SerializeField]
	private float _timeDelayIngredientUp = 0.1f;

	[SerializeField]
	private float _timeFadeIn = 0.1f;

	[SerializeField]
	private float _timeFadeOut = 0.1f;

	[SerializeField]
	private float _timeExpBar = 0.5f;

	[SerializeField]
	private float _percentExp = 0.1f;

	[SerializeField]
	private int _numberLevelUp = 1;

	[SerializeField]
	private ButtonAnimation _btaUpgradeCard;

	[SerializeField]
	private CardUpgrade _dataCardUpgrade;

	/// <summary>
	/// Total exp the current ingredients give; CalculateNextLevel rebuilds it, so the serialized
	/// value is overwritten.
	/// </summary>
	[SerializeField]
	private int _expMore;

	/// <summary>
	/// Full exp bar width used by the upgrade animation; Start always sets it to 275.
	/// </summary>
	[SerializeField]
	private float _maxSize;

	[Header ("Anim upgrade modified")]

	[SerializeField]
	private Image _backBackGround;

	[SerializeField]
	private ParticleSystem[] _efx;

	private int _costToUpgrade;

	public System.Action UpdateInMain;
	private float _maxSizeCurrentExpBar;

	private void Awake ()
	{
		// Read before UpdateUIUpgrade changes offsetMax, so it holds the full-bar width used by
		// the preview.
		_maxSizeCurrentExpBar = CurrentExpBar.offsetMax.x;
		_btaUpgradeCard.onClick.AddListener (ButtonUpgrade);
	}

	void Start ()
	{
		_maxSize = 275f;
	}
	private void OnEnable ()
	{
		// Each time the panel opens, the ingredients are cleared, every slot shows cardDefault,
		// and the button is reset from a possible MAX state.
		if (_ingredientItems == null) {
			_ingredientItems = new List<IItemShowable> ();
		} else {
			_ingredientItems.Clear ();
		}

		_costToUpgrade = 0;
		for (int i = 0; i < IngredienItemShows.Length; i++) {
			IngredienItemShows[i].Data = i < _ingredientItems.Count ? _ingredientItems[i] : cardDefault;
		}

		SetCardUpgradeBtn (Color.white, "UPGRADE", new Color (140f / 255f, 59f / 255f, 0f / 255f), true);

	}

	public void SetMainData (IItemShowable item)
	{
		MainItem.Data = item;
		CardInfo card = MainItem.Data as CardInfo;

		if (card != null) {
			// An Order of -1 reads PlayerInfo.Card; any other Order indexes Inventory.Cards.
			PlayerCard playerCard = card.Order != -1 ?  MonoService<GameData>.Instance.Inventory.Cards[card.Order] : MonoService<GameData>.Instance.PlayerInfo.Card;
			_dataCardUpgrade = MonoService<GameData>.Instance.CardData.GetDataCardUpgrade (playerCard.Index);
			CurrentLevel.text = MainItem.Data.LevelShow;
		}
		UpdateUIUpgrade ();
	}

	public void RemoveIngredient ()
	{
		if (_ingredientItems == null) {
			_ingredientItems = new List<IItemShowable> ();
		}
		_ingredientItems.Clear ();

		for (int i = 0; i < IngredienItemShows.Length; i++) {
			IngredienItemShows[i].Data = i < _ingredientItems.Count ? _ingredientItems[i] : cardDefault;
		}
		UpdateUIUpgrade ();
	}

	public bool AddItemToIngredient (IItemShowable item)
	{
		bool isAdded = true;
		// Picking an item that is already chosen removes it, so the call toggles. It returns true
		// only when the item was added, and a full list is left unchanged.
		if (_ingredientItems.Contains (item)) {
			_ingredientItems.Remove (item);
			UpdateUIUpgrade ();
			isAdded = false;
		} else if (_ingredientItems.Count < IngredienItemShows.Length) {
			_ingredientItems.Add (item);
			UpdateUIUpgrade ();
		} else {
			isAdded = false;
		}
		return isAdded;
	}

	private void UpdateUIUpgrade ()
	{
		CalculateNextLevel ();
		CardInfo mainCard = MainItem.Data as CardInfo;

		for (int i = 0; i < IngredienItemShows.Length; i++) {
			IngredienItemShows[i].Data = i < _ingredientItems.Count ? _ingredientItems[i] : cardDefault;
		}

		// Calculate next level of card
		if (mainCard == null) {
			return;
		}

		// Level is zero-based here, since the text shows Level + 1. For example, Level 2,
		// CurrentExp 50 and GetExpNeeded(3) = 200 give 25%.
		int maxExpCurrentLevel = _dataCardUpgrade.GetExpNeeded (mainCard.Level + 1);
		float percentExp = ((float) mainCard.CurrentExp / maxExpCurrentLevel) * 100f;

		// Calculate % exp Increase
		float percentExeIncrease = 0;
		int tempLevel = mainCard.Level;
		int tempExp = mainCard.CurrentExp + _expMore;
		// Simulates adding _expMore one level at a time. Each level adds its fill percent, capped
		// at 100. With 100 exp per level, 50 current and 120 more: 170 adds 100 and levels up,
		// then 70 adds 70 and breaks, for 170%.
		for (int i = tempLevel; i < 10; i++) {
			percentExeIncrease += Mathf.Clamp ((float) tempExp / _dataCardUpgrade.GetExpNeeded (tempLevel + 1) * 100, 0, 100);
			if (tempExp >= _dataCardUpgrade.GetExpNeeded (tempLevel + 1)) {
				tempExp -= _dataCardUpgrade.GetExpNeeded (tempLevel + 1);
				tempLevel++;
			} else {
				break;
			}
		}
		// Shrinks the current bar from the right by the unfilled share of _maxSizeCurrentExpBar.
		CurrentExpBar.offsetMax = new Vector2 ( (100 - percentExp) / 100f * _maxSizeCurrentExpBar, CurrentExpBar.sizeDelta.y);
		// The preview bar covers the gain from percentExp up to at most a full bar.
		NextExpBar.sizeDelta = new Vector2 (- ((Mathf.Clamp (percentExeIncrease, 0, 100) - percentExp) / 100f)* _maxSizeCurrentExpBar, NextExpBar.sizeDelta.y);
		CurrentLevel.text = (mainCard.Level + 1).ToString ();
		Debug.Log ("Percent : " + percentExp);
		CurrentExp.text = percentExp.ToString ("0") + "%" + (_expMore > 0 ? ("<color=yellow> -> " + percentExeIncrease.ToString ("0") + "%</color>") : string.Empty);
		// The next level is shown only when the preview reaches a higher level.
		NextLevel.text = mainCard.Level < tempLevel ? (tempLevel + 1).ToString () : string.Empty;

		int currentCardId = mainCard.Order == -1 ? MonoService<GameData>.Instance.PlayerInfo.Card.Index : MonoService<GameData>.Instance.Inventory.Cards[mainCard.Order].Index;
		CardInfo nextLevel = MonoService<GameData>.Instance.CardData.GetInfo (currentCardId, tempLevel, false);
		Description.text = mainCard.GetShortInfo;
		DescriptionNext.text = tempLevel != mainCard.Level ? nextLevel.GetBonusLevel : string.Empty;
	}

	private void CalculateNextLevel ()
	{
		CardData cardData = MonoService<GameData>.Instance.CardData;
		var cards = MonoService<GameData>.Instance.Inventory.Cards;

		// Totals are reset first so repeated calls do not add up.
		_expMore = 0;
		_costToUpgrade = 0;

		for (int i = 0; _ingredientItems != null && i < _ingredientItems.Count; i++) {
			CardInfo item = _ingredientItems[i] as CardInfo;
			if (item != null) {
				// Exp and gold per ingredient come from the card data, keyed by the inventory card
				// at item.Order and its level.
				CardUpgradeNeeded ingradient = cardData.GetIngredient (cards[item.Order].Index, cards[item.Order].Level);
				_expMore += ingradient.ExpGet;
				_costToUpgrade += ingradient.GoldCost;
			}
		}

		Cost.text = PriceShower.ShowPrice(_costToUpgrade, true);
	}

	public void ButtonUpgrade ()
	{
		CardInfo mainCard = MainItem.Data as CardInfo;
		// Nothing happens without a main card or ingredient exp. If UseGold fails, the player is
		// told and the card is left unchanged.
		if (mainCard == null || _expMore <= 0) {
			return;
		}

		if (!MonoService<GameData>.Instance.PlayerInfo.UseGold (_costToUpgrade, true)) {
			UIManager.Instance.Announce.StartAnnounce ("Not enought money!!!", TypeReward.Coin, true);
			return;
		}

		// Clicks stay locked until the animation callback releases them.
		UIManager.IsLockClick = true;
		_costToUpgrade = 0;

		int numberLevelUp = 0;
		float percentExp = 0;
		// Calculate next level of card
		mainCard.CurrentExp += _expMore;
		bool levelUpValue = false;
		// Runs at most 10 - Level passes. A pass levels up only while the next level exists in
		// Levels and the exp covers it, and leftover exp stays in CurrentExp.
		for (int i = mainCard.Level; i < 10; i++) {
			if ((mainCard.Level + 1) < _dataCardUpgrade.Levels.Count && mainCard.CurrentExp >= _dataCardUpgrade.GetExpNeeded (mainCard.Level + 1)) {
				mainCard.CurrentExp -= _dataCardUpgrade.GetExpNeeded (mainCard.Level + 1);
				mainCard.Level++;
				numberLevelUp++;
				levelUpValue = true;
			}
		}
		QuestController.Instance.AddAchievementProgress(QuestType.UpgradeCard, -1, mainCard.Level + 1, false);
		//Check card levelup
		if (mainCard.Level == 9) {
			SetCardUpgradeBtn(Color.clear, "MAX", Color.green, false);
			
			if (mainCard.Star == StarType.Legend) {
				QuestController.Instance.AddAchievementProgress (QuestType.CountCardLvl, 4, 1, true);
			}
		}

		QuestController.Instance.AddMissionProgress(QuestType.UpgradeCard, -1, 1, true);
		
		// Numeral effect
		if (levelUpValue) {
			int cardId = mainCard.Order == -1 ? MonoService<GameData>.Instance.PlayerInfo.Card.Index : MonoService<GameData>.Instance.Inventory.Cards[mainCard.Order].Index;
			// Numeral is recomputed only when at least one level was gained.
			mainCard.Numeral = MonoService<GameData>.Instance.CardData.Cards[cardId].GetEffect (mainCard.Level, true);
		}

		// Writes back to the same source the card was read from, chosen by Order.
		if (mainCard.Order != -1) {
			MonoService<GameData>.Instance.Inventory.Cards[mainCard.Order].SetData (mainCard.CurrentExp, mainCard.Level, mainCard.Numeral);
		} else {
			MonoService<GameData>.Instance.PlayerInfo.Card.SetData (mainCard.CurrentExp, mainCard.Level, mainCard.Numeral);
		}

		MainItem.Data = mainCard;
		// A 0–1 fraction here, unlike the 0–100 percent in UpdateUIUpgrade.
		percentExp = (float) mainCard.CurrentExp / _dataCardUpgrade.GetExpNeeded (mainCard.Level + 1);

		List<int> removeList = new List<int> ();
		int decreaseOrder = 0;
		// Collects every ingredient Order for removal. Each ingredient at or before the main card
		// shifts it down one. For example, main Order 5 with ingredients 1 and 7 gives Order 4,
		// which still points at the same card after RemoveCard.
		for (int i = 0; i < _ingredientItems.Count; i++) {
			int order = ((CardInfo)_ingredientItems[i]).Order;
			removeList.Add (order);
			if (order <= mainCard.Order) {
				decreaseOrder += 1;
			}
		}
		mainCard.Order -= decreaseOrder;

		MonoService<GameData>.Instance.Inventory.RemoveCard (removeList);

		// The callback runs when the animation ends, while UpdateInMain and GetAllCard run right
		// away.
		AnimationUpgrade (percentExp, numberLevelUp, () => {
			_ingredientItems.Clear ();
			UpdateUIUpgrade ();
			UIManager.IsLockClick = false;
			MonoService<GameData>.Instance.Inventory.SaveData ();

		});
		UpdateInMain();
		UIManager.Instance.ProfilePage.GetAllCard();
	}

	public void AnimationUpgrade (float percentExp, int numberLevelUp, Action callBackWhenFinish = null)
	{
		for (int i = 0; i < IngredienItemShows.Length; i++) {
			// Only filled slots, those whose Data is not the cardDefault reference, stay visible
			// during the animation.
			IngredienItemShows[i].gameObject.SetActive (IngredienItemShows[i].Data != (IItemShowable) cardDefault);
		}
		NextLevel.text = string.Empty;
		DOTween.To (alpha => {
			var tempColor = _backBackGround.color;
			tempColor.a = alpha;
			_backBackGround.color = tempColor;
		}, 0, 0.9f, _timeFadeIn).OnComplete (() => {
			// Final bar width as a negative sizeDelta. For example, percentExp 0.4 with _maxSize
			// 275 gives -165.
			float lastPosition = -((1 - percentExp) * _maxSize);
			Sequence barExpAnim = DOTween.Sequence ();

			AnimIngredientToMain ();

			AnimIncreaseExpBar (barExpAnim, numberLevelUp, lastPosition);

			// The extra second covers the one-second ingredient move. After that the background
			// fades out, the slots reappear and the callback runs.
			barExpAnim.Play ().SetDelay (_timeDelayIngredientUp + 1).OnComplete (() => {
				DOTween.To (alpha => {
					var tempColor = _backBackGround.color;
					tempColor.a = alpha;
					_backBackGround.color = tempColor;
				}, 0.9f, 0, _timeFadeOut);
				for (int i = 0; i < IngredienItemShows.Length; i++) {
					IngredienItemShows[i].gameObject.SetActive (true);
				}

				if (callBackWhenFinish != null) {
					callBackWhenFinish ();
				}

			});

		});
	}

	private void SetCardUpgradeBtn (Color btnColor, string descript, Color txtColor, bool interactable)
	{
		_btaUpgradeCard.GetComponent<Image> ().color = btnColor;
		var txtButton = _btaUpgradeCard.GetComponentInChildren<Text> ();
		txtButton.text = descript;
		txtButton.color = txtColor;
		_btaUpgradeCard.interactable = interactable;
	}

	private void AnimIngredientToMain ()
	{
		for (int i = 0; i < IngredienItemShows.Length; i++) {
			int index = i;
			Vector3 startPosition = IngredienItemShows[i].transform.position;

			// Only visible slots fly to the main item. The copied index keeps each closure on its
			// own slot, and _efx needs an entry for each such slot.
			if (IngredienItemShows[index].gameObject.activeInHierarchy) {
				IngredienItemShows[index].transform.DOMove (MainItem.transform.position, 1).SetDelay (_timeDelayIngredientUp * (1 + index)).SetEase (Ease.InCubic)
					.OnComplete (() => {
						IngredienItemShows[index].transform.position = startPosition;
						_efx[index].Play ();
					});
			}
		}
	}

	private void AnimIncreaseExpBar (Sequence barExpAnim, int numberLevelUp, float lastPosition)
	{
		bool addSequence = false;
		// One tween per level gained. The first starts from the bar's current width and later ones
		// start from -_maxSize; each ends at 0, then raises CurrentLevel by one with a scale pulse
		// and empties the bar. CurrentLevel.text must parse as an int.
		for (int i = 0; i < numberLevelUp; i++) {
			barExpAnim.Append (DOTween.To (value => {
					CurrentExpBar.sizeDelta = new Vector2 (value, CurrentExpBar.sizeDelta.y);
					NextExpBar.sizeDelta = new Vector2 (-value, NextExpBar.sizeDelta.y);
					// Equals 100 + value / _maxSize * 100, so -_maxSize shows 0 % and 0 shows 100
					// %.
					CurrentExp.text = (100 - ((_maxSize - value) / _maxSize * 100 - 100)).ToString ("0.##") + " %";
				}, addSequence == false ? CurrentExpBar.sizeDelta.x : -_maxSize, 0, _timeExpBar).OnComplete (() => {
					CurrentLevel.text = (int.Parse (CurrentLevel.text) + 1).ToString ();
					var startScale = CurrentLevel.transform.localScale;
					CurrentLevel.transform.DOScale (startScale * 1.1f, 0.3f).OnComplete (() => {
						CurrentLevel.transform.DOScale (startScale, 0.3f);
					});
					CurrentExpBar.sizeDelta = new Vector2 (0,
						CurrentExpBar.sizeDelta.y);
				}));
			addSequence = true;
		}

		// The last tween fills the remaining exp up to lastPosition. It starts at the current
		// width if no level was gained, or from empty otherwise.
		barExpAnim.Append (
			DOTween.To (value => {
				CurrentExpBar.sizeDelta = new Vector2 (value, CurrentExpBar.sizeDelta.y);
				NextExpBar.sizeDelta = new Vector2 (lastPosition - value, NextExpBar.sizeDelta.y);
				CurrentExp.text = (100 - ((_maxSize - value) / _maxSize * 100 - 100)).ToString ("0.##") + " %";
			}, numberLevelUp == 0 ? CurrentExpBar.sizeDelta.x : -_maxSize, lastPosition, _timeExpBar));

	}

}
