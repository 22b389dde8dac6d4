/*
 * Drives an equipment screen with drone, ship and card tabs, plus an upgrade mode flagged by the
 * static TypeShop. Changing tab sets TypeItemSelected, which resets OldIndexItemSelect.
 * LoadDataCardFromInventory then rebuilds and sorts _dataCache, picks the equipped or first item
 * through ShowEquipOrFirstItem and ShowInfo, and hands the list to MainContent. Item clicks come
 * back through ShowInfo, which either selects the item for the info panels or, outside
 * TypeCardPage.None, offers it to PageUpper as an upgrade ingredient. EquipItem writes the choice
 * to GameData, saves and reloads the list, while TryShip starts a trial game with the selected
 * aircraft.
 */
using System;
using System.Collections.Generic;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentPage : PageBase
{
	private static EquipmentType _typeItemSelected;
	private static bool _isChange;
	public static TypeCardPage TypeShop = TypeCardPage.None;

	[Header("Main panel")]
    public MainContentShow MainContent;

    public CardUpgradePanel UpgradePanel;
    public RightPanelShow RightPanel;
    public LeftPanelShow LeftPanel;
    public CardPageUpper PageUpper;
	public BottomPanelCard BottomPanelCard;
	public AircraftEvolvePopup AircraftEvolvePopup;
    private List<IItemShowable> _dataCache;
    private IItemShowable _mainItemSelect;

    /// <summary>
    /// Setting the type also resets OldIndexItemSelect to that tab's starting selection: -1 for
    /// cards, which ShowEquipOrFirstItem does not read for cards; the equipped drone, clamped to 0
    /// when none is equipped; or the equipped ship. IsChange is raised on every set, even when the
    /// type is unchanged.
    /// </summary>
    public static EquipmentType TypeItemSelected {
		get {
			return _typeItemSelected;
		}

		set {
			_typeItemSelected = value;
			switch (_typeItemSelected) {
				case EquipmentType.Card:
					OldIndexItemSelect = -1;
					break;
				case EquipmentType.Drone:
					OldIndexItemSelect = GameData.Instance.PlayerInfo.IndexDrone;
					if (OldIndexItemSelect < 0)
					{
						OldIndexItemSelect = 0;
					}
                    break;
                case EquipmentType.Ship:
					OldIndexItemSelect = GameData.Instance.PlayerInfo.IndexShip;
					break;
				default:
                    break;
            }
			_isChange = true;
		}
	}

   

    [Header("Card: Type sort")]
    [SerializeField]
    private TypeSortCard _typeSort;

    [SerializeField]
    private Text _textType;

    [Header("Buttons Event")]
    [SerializeField]
    private ButtonAnimation _btaSortType;

    [SerializeField]
    private ButtonAnimation _btaEquipItem, _btaTryShip, _btaBackPage, _btaUpgrade;

    public static bool IsChange {
		get {
			return _isChange;
		}

		set {
			_isChange = value;
		}
	}
    

	[Header("Button Change Tab")]
    [SerializeField]
    private ButtonAnimation _droneTab, _shipTab, _cardTab;
	[SerializeField]
	private Image _bgMainContent;

	public IItemShowable MainItemSelect
    {
        get { return _mainItemSelect;}
    }

    /// <summary>
    /// Remembered across enables so that OnEnable and leaving upgrade mode reopen the same tab.
    /// </summary>
    public static EquipmentType LastTypeEquipmentPage = EquipmentType.Drone;
    /// <summary>
    /// Each tab lambda records its tab before switching. The int it passes is cast to EquipmentType
    /// and is also used as the tab index, so 0, 1 and 2 must mean the same thing in both.
    /// </summary>
    private void AssignEventToButton()
	{
		_btaSortType.onClick.AddListener(ButtonChangeTypeSort);
		_btaEquipItem.onClick.AddListener(EquipItem);
		_btaTryShip.onClick.AddListener(TryShip);
		_btaBackPage.onClick.AddListener(HideToBackToPrePage);
		_droneTab.onClick.AddListener(() => {
			LastTypeEquipmentPage = EquipmentType.Drone;
			ButtonChangeTab(0);
		});

		_shipTab.onClick.AddListener(() => {
			LastTypeEquipmentPage = EquipmentType.Ship;
			ButtonChangeTab(1);
		});

		_cardTab.onClick.AddListener(() => {
			LastTypeEquipmentPage = EquipmentType.Card;
			ButtonChangeTab(2);
		});
	}

	/// <summary>
	/// The upgrade and right panels reload the list through LoadDataCardFromInventory after they
	/// change data, and the sort label is shown before any load.
	/// </summary>
	public override void Awake()
	{
		AssignEventToButton();
		UpgradePanel.UpdateInMain = LoadDataCardFromInventory;
		RightPanel.UpdateContentViewInfo = LoadDataCardFromInventory;
		RightPanel.ShowUpgradeEfx = LeftPanel.AircraftShow.PlayUpgradeEfx;

		ShowCardSort();

		base.Awake();
	}


	/// <summary>
	/// True makes the ship and drone tabs white and clickable and hides the background's first
	/// child. False greys them, drops their text alpha to 70/255 (about 27%) and shows that child.
	/// The card tab is never touched.
	/// </summary>
	public void ShowUperInfomation(bool state)
	{
		if (state)
		{
			_shipTab.GetComponent<Image>().color = Color.white;
			_droneTab.GetComponent<Image>().color = Color.white;

			_shipTab.GetComponentInChildren<Text>().color = Vector4.one;
			_droneTab.GetComponentInChildren<Text>().color = Vector4.one;
			_bgMainContent.transform.GetChild(0).gameObject.SetActive(false);

		}
		else
		{
			_shipTab.GetComponent<Image>().color = Color.gray;
			_droneTab.GetComponent<Image>().color = Color.gray;

			_shipTab.GetComponentInChildren<Text>().color = new Color(1,1,1, 70f/ 255f);
			_droneTab.GetComponentInChildren<Text>().color = new Color(1, 1, 1, 70f / 255f);
			_bgMainContent.transform.GetChild(0).gameObject.SetActive(true);
		}
		_shipTab.interactable = state;
		_droneTab.interactable = state;
    }

    private void OnEnable()
    {
	    // Reset first because ButtonChangeTab returns at once in upgrade mode, which would leave
	    // the page open without loading.
	    TypeShop = TypeCardPage.None;
	    ButtonChangeTab(LastTypeEquipmentPage);
    }

	/// <summary>
	/// Hooks ShowInfo as the click handler of every slot that exists now. It runs after the load so
	/// that slots added for a longer list also get it.
	/// </summary>
	private void SetButtonShow()
	{
		MainContent.ScrollBase.SetupShowData(ShowInfo);
	}

	public void ShowInfo(IItemShowable item)
	{
		if (item != null) {
			if (TypeShop == TypeCardPage.None) {
				if (_dataCache != null)
					_dataCache.ForEach((i) => i.IsSelected = false);
				_mainItemSelect = item;
				item.IsSelected = true;
				MainContent.UpdateItemInContent();
				PageUpper.UpdateInformation(item);
				BottomPanelCard.CheckTryShip(item);
			}
			else {
				// In upgrade mode an item stays highlighted only while PageUpper accepts it as an
				// ingredient.
				item.IsSelected = PageUpper.AddItemToIngredient(item);
			}
		} else {
			PageUpper.UpdateInformation(null);
		}
	}

	/// <summary>
	/// The mode is set before the load so the main card's Order is passed as orderMainItem, and the
	/// equipped card is neither inserted nor auto-selected.
	/// </summary>
	public void ButtonUpgrade()
	{
		TypeShop = TypeCardPage.Upgrade;
		PageUpper.OpenUpgrade();
		LoadDataCardFromInventory();
	}

	/// <summary>
	/// Each back press undoes one layer. It leaves upgrade mode first, then closes the evolve
	/// popup, and only after that leaves the page.
	/// </summary>
	public override void HideToBackToPrePage()
	{
		if (TypeShop != TypeCardPage.None) {
			TypeShop = TypeCardPage.None;
			LoadDataCardFromInventory();
			PageUpper.OpenInfomation();
			MainContent.UpdateItemInContent();
			ButtonChangeTab(LastTypeEquipmentPage);
		}
		else {
			if (AircraftEvolvePopup.gameObject.activeInHierarchy)
			{
				AircraftEvolvePopup.gameObject.SetActive(false);
			}
			else
			{
				base.HideToBackToPrePage();
			}
		}
	}

	#region DATA

	public void LoadDataCardFromInventory()
	{
		CardInfo mainItemView = UpgradePanel.MainItem.Data as CardInfo;
		// The main card's Order goes to one of the two arguments depending on the mode, and the
		// other gets -1. With no main card, both are -1.
		int orderMainItem = TypeShop == TypeCardPage.Upgrade && mainItemView != null ? mainItemView.Order : -1;
		int orderSubItem = TypeShop == TypeCardPage.None && mainItemView != null ? mainItemView.Order : -1;

		if (TypeItemSelected == EquipmentType.Card) {
			_dataCache = GameData.Instance.Inventory.GetAllCard(orderMainItem, orderSubItem);
		} else if (TypeItemSelected == EquipmentType.Ship) {
			_dataCache = GameData.Instance.GetDataShip();
		} else {
			_dataCache = GameData.Instance.GetDataDrone();
		}


		// Only cards are sorted. Type mode orders by ascending CardType, Rarety by ascending star
		// count, and Level puts higher levels first. Ties fall through to the default ordering
		// below.
		if (TypeItemSelected == EquipmentType.Card)
			_dataCache.Sort((item1, item2) =>
			{
				//ascending
				int orderTypeCard = (int)item1.CardType - (int)item2.CardType;
				switch (_typeSort)
				{
					case TypeSortCard.Level:
						// Level text is compared by length first and then by reversed ordinal
						// order, so numeric text runs high to low. For example, "10" against "9"
						// has lengths 2 and 1 and returns -1, so "10" comes first.
						if (string.Compare(item1.LevelShow, item2.LevelShow, StringComparison.Ordinal) != 0)
						{
							if (item1.LevelShow.Length != item2.LevelShow.Length)
							{
								return -(item1.LevelShow.Length - item2.LevelShow.Length);
							}
							return -string.Compare(item1.LevelShow, item2.LevelShow, StringComparison.Ordinal);
						}
						break;
					case TypeSortCard.Type:
						if (orderTypeCard != 0)
						{
							return orderTypeCard;
						}
						break;
					case TypeSortCard.Rarety:
						if (item1.NumberStarShow != item2.NumberStarShow)
						{
							return item1.NumberStarShow - item2.NumberStarShow;
						}
						break;
				}

				//default
				if (orderTypeCard == 0)
				{
					if (item1.NumberStarShow != item2.NumberStarShow)
					{
						return item1.NumberStarShow - item2.NumberStarShow;
					}
					if (item1.LevelShow.Length != item2.LevelShow.Length)
					{
						return -(item1.LevelShow.Length - item2.LevelShow.Length);
					}
					return -string.Compare(item1.LevelShow, item2.LevelShow, StringComparison.Ordinal);
				}
				return orderTypeCard;
			});

		PageUpper.UpdateInformation(null);

		// Outside upgrade mode, the equipped card, which EquipItem takes out of the inventory, is
		// put at the top and an item is auto-selected. In upgrade mode the list is shown with
		// nothing selected.
		if (TypeShop != TypeCardPage.Upgrade)
		{
			if (TypeItemSelected == EquipmentType.Card && GameData.Instance.PlayerInfo.Card.Index != -1)
			{
				_dataCache.Insert(0, GameData.Instance.PlayerInfo.GetCardInfo);
			}

			ShowEquipOrFirstItem();
		}
		MainContent.UpdateItemFromInventory(_dataCache);
	}

	private void ButtonChangeTypeSort()
	{
		// Cycles the sort modes, wrapping from Level back to the enum's zero value. Pending
		// ingredients are cleared because the list is reordered.
		_typeSort = _typeSort == TypeSortCard.Level ? 0 : _typeSort + 1;
		ShowCardSort();
		UpgradePanel.RemoveIngredient();
		LoadDataCardFromInventory();
	}

	private void ShowCardSort()
	{
		_textType.text = _typeSort.ToString();
	}


	#endregion


	private void EquipItem()
	{
		if (TypeItemSelected == EquipmentType.Card) {
			CardInfo selectedCard = _mainItemSelect as CardInfo;
			PlayerCard equipCard = GameData.Instance.PlayerInfo.Card;
			
			// The entry with Order -1 is the equipped card inserted at the top of the list.
			// Pressing equip on it unequips: a copy goes back to the inventory and Index -1 marks
			// that no card is equipped.
			if (selectedCard == null || selectedCard.Order == -1 ) {
				// Khong co order hoac order = -1 thi nay la the chua 
				GameData.Instance.Inventory.Cards.Add(new PlayerCard (equipCard));
				equipCard.Index = -1;
			} else {
				// On a swap, the old card is copied back first. Add appends, so selectedCard.Order
				// still points at the selected card while its fields are copied and it is removed.
				if (equipCard.Index != -1)
				{
					GameData.Instance.Inventory.Cards.Add(new PlayerCard(equipCard));
				}
				equipCard.Index = GameData.Instance.Inventory.Cards[selectedCard.Order].Index;
				equipCard.CurrentExp = selectedCard.CurrentExp;
				equipCard.Level = selectedCard.Level;
				equipCard.Numeral = selectedCard.Numeral;
				equipCard.IsFavorite = new List<bool>(GameData.Instance.Inventory.Cards[selectedCard.Order].IsFavorite);
				GameData.Instance.Inventory.RemoveCard(selectedCard.Order);
			}
			UIManager.Instance.ProfilePage.GetAllCard();
            
            GameData.Instance.SaveInventory();

		} else if (TypeItemSelected == EquipmentType.Ship) {
            // Ships are set directly. LeftPanelShow disables the button for the equipped ship, so
            // a ship is never unequipped.
            GameData.Instance.PlayerInfo.IndexShip = OldIndexItemSelect;
            
		} else if (TypeItemSelected == EquipmentType.Drone) {
			Debug.Log(OldIndexItemSelect);
            // Drones toggle. Pressing on the equipped drone, or with a negative index, clears the
            // choice to -1; otherwise the selected drone is equipped.
            GameData.Instance.PlayerInfo.IndexDrone = GameData.Instance.PlayerInfo.IndexDrone == OldIndexItemSelect  || OldIndexItemSelect < 0 ? -1 : OldIndexItemSelect;
        }

		// Listeners run before the save and reload, and they see the new equipment.
		if (PlayerInfo.AfterLoadData != null)
		{
			PlayerInfo.AfterLoadData();
		}


		Debug.Log("equip item: "+GameData.Instance.PlayerInfo.IndexDrone);
		GameData.Instance.SavePlayerInfo();
		LoadDataCardFromInventory();
	}

	/// <summary>
	/// A value of -2 means no index is known yet, so the equipped item is searched for. Otherwise
	/// it is a list position for ships and drones, and after each auto-selection it holds the shown
	/// item's OrderInList.
	/// </summary>
	public static int OldIndexItemSelect = -2;

	private void ShowEquipOrFirstItem()
	{
		if (_dataCache != null && _dataCache.Count > 0)
		{
			// Cards are always looked up by IsEquip. Ships and drones use the stored index unless
			// it is -2. When nothing is found, the first item is shown, and an empty list changes
			// nothing.
			IItemShowable equipItem = (OldIndexItemSelect == -2 || TypeItemSelected == EquipmentType.Card) ? _dataCache.Find(x => x.IsEquip) : _dataCache[OldIndexItemSelect];
			ShowInfo(equipItem != null ? equipItem : _dataCache[0]);
			OldIndexItemSelect = (equipItem != null ? equipItem : _dataCache[0]).OrderInList;
			Debug.Log("show equip or first item :"+OldIndexItemSelect);
		}
	}

	public void ButtonChangeTab(int newType)
	{
		// Ignored in upgrade mode. The type is set first so the selection index resets before the
		// load, and click handlers are wired last, after the slots have been grown.
		if (TypeShop == TypeCardPage.Upgrade) return;
		TypeItemSelected = (EquipmentType)newType;
		MainContent.Tab.SelectTab(newType);
		LoadDataCardFromInventory();
		BottomPanelCard.ChangeTab();
		SetButtonShow();
	}

	public void ButtonChangeTab(EquipmentType newType)
	{
		LastTypeEquipmentPage = newType;
		ButtonChangeTab((int)newType);
	}
	private void TryShip()
	{
		// The try runs as normal mode at level 0, and ShopClose records whether the level select
		// page was open. The ship tab pairs the chosen ship with the current drone, and the drone
		// tab the reverse. On the card tab the indexes are left as they were.
		if (UIManager.IsLockClick) return;
		
		int indexTryAircraft = OldIndexItemSelect;
		Service<GamePlayState>.Instance.ModePlay = ModePlay.Normal;
		Service<GamePlayState>.Instance.CurrentLevelSelect = 0;
		Service<GamePlayState>.Instance.IsTry = true;
		UIManager.ShopClose = UIManager.Instance.SelectLevelPage.gameObject.activeInHierarchy ? ShopClose.Select : ShopClose.Normal;
		int oldDrone = GameData.Instance.PlayerInfo.IndexDrone;
		int oldShip = GameData.Instance.PlayerInfo.IndexShip;

		if (TypeItemSelected == EquipmentType.Ship) {
			Service<GamePlayState>.Instance.ItemUse = -1;
			Service<GamePlayState>.Instance.ShipIndex = indexTryAircraft;
			Service<GamePlayState>.Instance.DroneIndex = oldDrone;
		} else if (TypeItemSelected == EquipmentType.Drone) {
			Service<GamePlayState>.Instance.ItemUse = -1;
			Service<GamePlayState>.Instance.ShipIndex = oldShip;
			Service<GamePlayState>.Instance.DroneIndex = indexTryAircraft;
		}

		Service<LoadingController>.Instance.LoadGamingScene();
	}

	public void SetActiveBtnBack(bool isActive)
    {
        _btaBackPage.gameObject.SetActive(isActive);
    }
}
