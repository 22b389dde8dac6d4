using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;
using Sydelio;

public class LoyaltyPointPackage : MonoBehaviour
{
	[SerializeField] private LoyaltyPoint _package;

	[SerializeField] private Image _main;
	[SerializeField] private Text _oldPrice;
	[SerializeField] private Text _newPrice;
	[SerializeField] private Text _saleNumber;
	[SerializeField] private GameObject _sale;
	[SerializeField] private Button _buy;
	public Sprite Blank;

	public LoyaltyPoint Package
	{
		set
		{
			_package = value;
			SetupUi();
			SetupButtonBuy();
		}
		get { return _package; }
	}

	private void SetupUi()
	{
		// An empty Iap id marks an unsold slot: blank icon, no buy button, no sale badge.
		if (_package.Iap.CompareTo(string.Empty) == 0)
		{
			_main.sprite = Blank;
			_buy.gameObject.SetActive(false);
			_sale.SetActive(false);
		}
		else
		{
			_main.sprite = _package.Icon;
			_buy.gameObject.SetActive(true);
			// The old price only shows when it is positive; a zero OldPrice hides the
			// strike-through text.
			_oldPrice.gameObject.SetActive(_package.OldPrice >= float.Epsilon);
			_oldPrice.text = "$ " + _package.OldPrice;
			_newPrice.text = "$ " + _package.Price;
			_sale.SetActive(!_package.Sale.Equals(string.Empty));
			_saleNumber.text = _package.Sale;
		}
	}

	private void SetupButtonBuy()
	{
		// Clearing listeners first keeps one handler per click even though this runs again after
		// each purchase.
		_buy.onClick.RemoveAllListeners();
		_buy.onClick.AddListener(() =>
		{
			Sydelio.Common.MonoService<UnityIap>.Instance.Buy(_package.Iap, () =>
			{
				GameData.Instance.DontLoadAds();
				GameData.Instance.PlayerInfo.AddFuel(_package.Fuel);
				GameData.Instance.PlayerInfo.AddGem(_package.Gem);
				GameData.Instance.PlayerInfo.AddGold(_package.Coin);
				GameData.Instance.PlayerInfo.AddLP(_package.LP);
				GameData.Instance.PlayerInfo.AddExtraLife(_package.ExtraLife);
				AircraftData data = GameData.Instance.CurrentAircraftData;

				// ShipUnlock is 1-based with 0 meaning none; out-of-range values are ignored.
				// Level -1 means locked, so only locked ships move to 0 and owned levels stay.
				if (_package.ShipUnlock >= 1 && _package.ShipUnlock <= data.Ships.Count)
				{
					data.Ships[_package.ShipUnlock - 1].Level = (data.Ships[_package.ShipUnlock - 1].Level == -1)
						? 0
						: data.Ships[_package.ShipUnlock - 1].Level;
				}

				if (_package.DroneUnlock >= 1 && _package.DroneUnlock <= data.Drones.Count)
				{
					data.Drones[_package.DroneUnlock - 1].Level = (data.Drones[_package.DroneUnlock - 1].Level == -1)
						? 0
						: data.Drones[_package.DroneUnlock - 1].Level;
				}

				// Content, not Iap, is recorded as bought.
				GameData.Instance.PlayerInfo.BoughtIapPacks.Add(_package.Content);
				GameData.Instance.PlayerInfo.SaveData();
				SetupButtonBuy();
			});
		});
	}
}
