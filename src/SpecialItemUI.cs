using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class SpecialItemUI : MonoBehaviour
{
	[SerializeField] private SpecialPackage _package;

	[SerializeField] private Image _main;
	[SerializeField] private Text _oldPrice;
	[SerializeField] private Text _newPrice;
	[SerializeField] private Text _saleNumber;
	[SerializeField] private GameObject _sale;
	[SerializeField] private Button _buy;
	[SerializeField] private _2dxFX_ColorChange _color;
	public Sprite Blank;


	public SpecialPackage Package
	{
		set
		{
			_package = value;
			SetupUi();
			SetupButtonBuy();
		}
		get { return _package; }
	}

	/// <summary>
	/// Refreshes prices on each enable because network reachability or store prices may have
	/// changed.
	/// </summary>
	void OnEnable()
	{
		SetupUi();
	}

	private void SetupUi()
	{
		if (string.Compare(_package.Iap, string.Empty, System.StringComparison.Ordinal) == 0)
		{
			_main.sprite = Blank;
			_buy.gameObject.SetActive(false);
			_sale.SetActive(false);
		}
		else
		{
			_main.sprite = _package.Icon;
			_buy.gameObject.SetActive(true);
			// Old price is shown only when a sale label exists.
			_oldPrice.gameObject.SetActive(!_package.Sale.Equals(string.Empty));
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				var symbpol = "$";
				var price = _package.Price;
				// Sale is expected like "30%": the last character is dropped and the number
				// parsed, so an empty Sale throws here. Old = price / (1 - 0.30); e.g. 6.99
				// becomes about 9.99.
				var percent = 1f - float.Parse(_package.Sale.Substring(0, _package.Sale.Length - 1)) / 100;
				var oldPrice = price / percent;
				_newPrice.text = symbpol + " " + _package.Price.ToString("###,##0.##");
				_oldPrice.text = symbpol + " " + oldPrice.ToString("###,##0.##");
			}
			else
			{
				// With a connection, the store's localized price and symbol replace the USD
				// default.
				var localized = MonoService<UnityIap>.Instance.GetLocalPrice(_package.Iap,
					decimal.Parse(_package.Price.ToString()), "$", "USD");
				_newPrice.text = localized.localizedPriceString;
				var symbpol = localized.symbol;
				var localizedPrice = (float) localized.localizedPrice;
				var percent = 1f - float.Parse(_package.Sale.Substring(0, _package.Sale.Length - 1)) / 100;
				var oldPrice = localizedPrice / percent;
				_oldPrice.text = symbpol + " " + oldPrice.ToString("###,##0.##");
			}

			_sale.SetActive(!_package.Sale.Equals(string.Empty));
			_saleNumber.text = _package.Sale;
		}
	}

	private void SetupButtonBuy()
	{
		// Bought state is keyed by Content; the button greys out and stops taking clicks once
		// bought.
		bool isBought = GameData.Instance.PlayerInfo.BoughtIapPacks.Contains(_package.Content);
		_buy.interactable = !isBought;
		if (_color)
		{
			// Saturation 0 for bought and -1 otherwise.
			_color._Saturation = isBought ? 0 : -1;
		}

		_buy.onClick.RemoveAllListeners();
		if (!isBought)
		{
			_buy.onClick.AddListener(() =>
			{
				MonoService<UnityIap>.Instance.Buy(_package.Iap, () =>
				{
					GameData.Instance.DontLoadAds();
					GameData.Instance.PlayerInfo.AddFuel(_package.Fuel);
					GameData.Instance.PlayerInfo.AddGem(_package.Gem);
					GameData.Instance.PlayerInfo.AddGold(_package.Coin);

					AircraftData data = GameData.Instance.CurrentAircraftData;

					if (_package.ShipUnlock >= 1 && _package.ShipUnlock <= data.Ships.Count)
						data.Ships[_package.ShipUnlock - 1].Level = (data.Ships[_package.ShipUnlock - 1].Level == -1)
							? 0
							: data.Ships[_package.ShipUnlock - 1].Level;

					if (_package.DroneUnlock >= 1 && _package.DroneUnlock <= data.Drones.Count)
						data.Drones[_package.DroneUnlock - 1].Level = (data.Drones[_package.DroneUnlock - 1].Level == -1)
							? 0
							: data.Drones[_package.DroneUnlock - 1].Level;

					GameData.Instance.PlayerInfo.BoughtIapPacks.Add(_package.Content);
					// Unlike the loyalty pack, lives and LP are not granted here.
					GameData.Instance.SavePlayerInfo();
					SetupButtonBuy();
				});
			});
		}
	}
}
