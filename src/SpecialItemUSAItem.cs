using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class SpecialItemUSAItem : MonoBehaviour
{
	[SerializeField] private SpecialUSA _package;

	[SerializeField] private Text _oldPrice;
	[SerializeField] private Text _newPrice;
	[SerializeField] private Text _saleNumber;
	[SerializeField] private GameObject _sale;
	[SerializeField] private Button _buy;
	public Sprite Blank;


	public SpecialUSA Package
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
		if (_package.Iap.CompareTo(string.Empty) == 0)
		{
			_buy.gameObject.SetActive(false);
			_sale.SetActive(false);
		}
		else
		{
			_buy.gameObject.SetActive(true);
			_oldPrice.gameObject.SetActive(_package.OldPrice >= float.Epsilon);
			_oldPrice.text = "$ " + _package.OldPrice;
			_newPrice.text = "$ " + _package.Price;
			_sale.SetActive(!_package.Sale.Equals(string.Empty));
			_saleNumber.text = _package.Sale;
		}
	}

	private void SetupButtonBuy()
	{
		_buy.onClick.RemoveAllListeners();
		_buy.onClick.AddListener(() =>
		{
			// Index 5 is the sixth ship; the purchase is offered only while that ship is still
			// locked, and the list must hold at least six ships.
			if (GameData.Instance.CurrentAircraftData.Ships[5].Level < 0)
			{
				MonoService<UnityIap>.Instance.Buy(_package.Iap, () =>
				{
					GameData.Instance.DontLoadAds();
					GameData.Instance.PlayerInfo.AddFuel(_package.Fuel);
					GameData.Instance.PlayerInfo.AddGem(_package.Gem);
					GameData.Instance.PlayerInfo.AddGold(_package.Coin);

					AircraftData data = GameData.Instance.CurrentAircraftData;

					// Each listed 1-based id unlocks only if locked and in range.
					for (int i = 0; i < _package.ShipUnlock.Length; i++)
					{
						var ship = _package.ShipUnlock[i];
						if (ship >= 1 && ship <= data.Ships.Count && data.Ships[ship - 1].Level == -1)
							data.Ships[ship - 1].Level = 0;
					}

					for (int i = 0; i < _package.DroneUnlock.Length; i++)
					{
						var drone = _package.DroneUnlock[i];
						if (drone >= 1 && drone <= data.Drones.Count && data.Drones[drone - 1].Level == -1)
							data.Drones[drone - 1].Level = 0;
					}

					// The sixth ship is always unlocked by this pack, whatever its lists contain.
					if (data.Ships[5].Level == -1)
						data.Ships[5].Level = 0;

					// Nothing is saved or recorded as bought here; USAQuestProgress on the same
					// object refreshes the button.
					GetComponent<USAQuestProgress>().SetUIButton();
				});
			}
		});
	}
}
