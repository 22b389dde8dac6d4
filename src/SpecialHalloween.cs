using System;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class SpecialHalloween : PageBase
{
	[Header("Show data")]
	[SerializeField] private SpecialIapItemUI[] _itemsShow;
	[SerializeField] private Text _oldPrice;
	[SerializeField] private Text _newPrice;
	[SerializeField] private Text _currentTime;
	[SerializeField] private Button _buy;

	[Header("Current data")]
	[SerializeField] private PackItemIap _pack;

	[SerializeField] private int _currentPack;

	private int CurrentPack
	{
		get { return _currentPack; }
		set
		{
			var packs = GameData.Instance.PacksItemData.Packs;
			if (value < 0) value = 0;
			// Indices past the end wrap to the first pack, so the rotation cycles.
			if (value >= packs.Count) value = 0;
			_currentPack = value;
			LoadData();
		}
	}

	private LocalCountDown _countDown;

	private void Start()
	{
		_countDown = MonoService<CountDownController>.Instance.CountDownFuel;
		LoadIndexPack();
		SetupCountDown();
	}

	private void SetupCountDown()
	{
		_countDown.OnTick += () => { _currentTime.text = _countDown.GetTimeFull(); };

		_countDown.OnStateChanged += () =>
		{
			// When the countdown finishes, the next pack is shown and the timer restarts for it.
			if (_countDown.Done)
			{
				CurrentPack++;
				_countDown.StartCountDown(true);
			}
		};
	}

	private void LoadIndexPack()
	{
		// Only read here; the shown code never writes this key.
		CurrentPack = PlayerPrefs.GetInt("PackIap", 0);
	}

	private void LoadData()
	{
		_pack = GameData.Instance.PacksItemData.Packs[_currentPack];
		for (var i = 0; i < _itemsShow.Length; i++)
		{
			var isValidItem = i < _pack.Packs.Count && _pack.Packs[i].ItemIcon != null;
			_itemsShow[i].SetupItemUI(isValidItem ? _pack.Packs[i] : null);
		}

		var localized = MonoService<UnityIap>.Instance.GetLocalPrice(_pack.Iap, decimal.Parse(_pack.Price.ToString()),
			"$", "USD");
		// Percent is the share of the original price being charged, so old = price / Percent *
		// 100; e.g. 4.99 at 50 shows about 9.98 (formatted without decimals).
		_oldPrice.text = String.Format("{0}{1:##,###} ->", localized.symbol,
			(float.Parse(localized.localizedPrice.ToString()) / _pack.Percent) * 100);
		_newPrice.text = String.Format("{0}{1:##,###}", localized.symbol, localized.localizedPrice);
		SetupButtonBuy();
	}

	public void SetupButtonBuy()
	{
		// This checks Iap, so a pack counts as bought only if its Iap id was recorded.
		var isBought = GameData.Instance.PlayerInfo.BoughtIapPacks.Contains(_pack.Iap);
		_buy.interactable = !isBought;
		_buy.onClick.RemoveAllListeners();
		if (!isBought)
		{
			_buy.onClick.AddListener(() =>
			{
				MonoService<UnityIap>.Instance.Buy(_pack.Iap, () =>
				{
					GameData.Instance.DontLoadAds();
					for (int i = 0; i < _pack.Packs.Count; i++)
					{
						GameData.Instance.AddnewItem(_pack.Packs[i].TypeReward, _pack.Packs[i].Number, false);
					}

					GameData.Instance.SaveInventory();
					GameData.Instance.SavePlayerInfo();
					SetupButtonBuy();
				});
			});
		}
	}
}
