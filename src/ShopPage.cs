/*
 * Runs a shop screen for two kinds of equipment, ships and drones, each on its own tab. On first
 * open it keeps the catalogue entries whose region is All or matches GameData.Region, sorts them
 * by star count, and fills a list of item views under each prefab's parent. AircraftSelectedIndex
 * and DroneSelectedIndex index those filtered lists. EquipmentType is set by whichever preview
 * method ran last, and it decides which list the buy, upgrade, equip and try buttons act on. Each
 * action turns the selected entry into a full-catalogue index by name. A saved Level of -1 means
 * not owned, and 0 upward means owned at that level.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;


public class ShopPage : PageBase
{
	#region declare
	/// <summary>
	/// Decides which kind the action buttons act on. UpdateAircraftInfor(item) sets it to Ship and
	/// UpdateDroneInfor(item) sets it to Drone, so it follows the last item previewed.
	/// </summary>
	public EquipmentType EquipmentType = EquipmentType.Ship;

	/// <summary>
	/// Selection marker. It is reparented under the previewed item and placed at
	/// _objSelectAnchorPosition.
	/// </summary>
	[SerializeField]
	private RectTransform _objSelect;

	/// <summary>
	/// The equip button image shows _equiped for the currently equipped item, _equip for an owned
	/// item that is not equipped, and _lock for an item that is not owned.
	/// </summary>
	[HeaderAttribute("SPRITE EQUIP BUTTON")]
	[SerializeField]
	private Sprite _equip, _equiped, _lock;

	/// <summary>
	/// Scramble mode for the DOText tweens on the name and description. The information text always
	/// uses Numerals.
	/// </summary>
	public ScrambleMode ModeText;

	[Header("Preview")]
	[SerializeField]
	private Image _previewIcon;

	[SerializeField]
	private Text _previewLevel, _previewName, _previewDescription;

	[SerializeField]
	private Transform _previewStar;

	[SerializeField]
	private GameObject _buttonVideo, _group1;

	[SerializeField]
	private Text _txtVideoValue, _txtGemValue, _txtCoinValue, _txtInformation, _txtType, _txtCountDownVideo;

	[SerializeField]
	private Button _btnEquip;

	[SerializeField]
	private Image _imgEquip;

	[SerializeField]
	private GameObject _objBuy;

	[SerializeField]
	private GameObject _objUpgrade;

	[SerializeField]
	private GameObject _objMaxUpgrage;

	[SerializeField]
	private GameObject _objTryButton;

	[SerializeField]
	private Button _btnEvent;
	/// <summary>
	/// SetBtnEvent reads this list by (int)SpecialEvent, so entry order must follow the enum's
	/// values.
	/// </summary>
	[SerializeField]
	private List<BtnEvent> _lsBtnEvent;

	private Vector3 _objSelectAnchorPosition = new Vector3(0, 7);

	[Header("Main Content")]
	[SerializeField]
	private GameObject _aircraftItemPrefab;

	[SerializeField]
	private GameObject _droneItemPrefab;

	/// <summary>
	/// CurTab and CurContent track the visible tab and content so that SelectTab can deselect them
	/// before switching.
	/// </summary>
	public TabScript AircraftTab, DroneTab;

	[HideInInspector]
	public TabScript CurTab;

	/// <summary>
	/// Duration in seconds of the name and description text tweens. The information text tween uses
	/// half of it.
	/// </summary>
	[SerializeField]
	private float _timeChange = 0.3f;

	public GameObject DroneContent, AircraftContent;

	[HideInInspector]
	public GameObject CurContent;

	/// <summary>
	/// Positions in _shipUse and _droneUse, not in the full catalogue. Child i of each prefab's
	/// parent is filled with list entry i, so the same number also picks the item view.
	/// </summary>
	public int AircraftSelectedIndex, DroneSelectedIndex;

	private Tween _nameTween, _descriptionTween, _starTween;

	/// <summary>
	/// Makes sure the lists are built only once, whichever of Start, OpenAircraftShop or
	/// OpenDroneShop runs first.
	/// </summary>
	private bool _isInit;

	/// <summary>
	/// Ships allowed in the current region, sorted by Star. InitAircraftsShop rebuilds this list;
	/// _droneUse is the drone counterpart.
	/// </summary>
	private List<ShipUpgradeData> _shipUse;
	private List<DroneUpgradeData> _droneUse;
    private LocalCountDown _countDownVideo;

    #endregion

    /// <summary>
    /// Opens the aircraft tab unless a tab was opened before Start ran. Then it hooks the shared
    /// video-unlock cooldown to the video button and its countdown text.
    /// </summary>
    private void Start()
    {
	    if (!_isInit)
		    OpenAircraftShop();
	    _txtType.text = "Power";
	    
	    _countDownVideo = MonoService<CountDownController>.Instance.CountDownBuyShip;
	    // If no cooldown object exists, neither handler is attached.
	    if(!_countDownVideo)
		    return;
	    // When the cooldown changes state, the button turns blue once it is done and gray
	    // otherwise, and the countdown text is cleared. While it runs, each tick writes the
	    // remaining time.
	    _countDownVideo.OnStateChanged += delegate
	    {
		    _buttonVideo.GetComponent<Image>().sprite = _countDownVideo.Done
			    ? DataConfig.Instance.BtnActiveBlue
			    : DataConfig.Instance.BtnDeactiveGray;
		    _txtCountDownVideo.text = string.Empty;
	    };
	    _countDownVideo.OnTick += delegate
	    {
		    _txtCountDownVideo.text = _countDownVideo.GetTime();
	    };
    }

    #region interface

    /// <summary>
    /// Builds both lists on the first call, shows the aircraft tab and clicks the equipped ship's
    /// item view so the preview shows it.
    /// </summary>
    public void OpenAircraftShop()
    {
	    if (!_isInit)
	    {
		    _isInit = true;
		    InitAircraftsShop();
		    InitDronesShop();
	    }
	    HideAllContent();
	    HideAllTabs();
	    CurTab = AircraftTab;
	    CurContent = AircraftContent;
	    AircraftTab.SetSelected();
	    AircraftContent.SetActive(true);
	    // The equipped ship is looked up in the filtered list by name, ignoring case. If it is
	    // filtered out by region (-1) or lies past the items shown, the first item is selected.
	    AircraftSelectedIndex = _shipUse.FindIndex(s =>
		    string.Compare(s.Name, MonoService<GameData>.Instance.ShipsUpgradeData.Ships[MonoService<GameData>.Instance.PlayerInfo.IndexShip].Name,
			    StringComparison.OrdinalIgnoreCase) == 0);
	    if (AircraftSelectedIndex < 0 || AircraftSelectedIndex >= GameConfig.Instance.NumShipOfGame)
		    AircraftSelectedIndex = 0;
	    // Example: the equipped ship is fourth in _shipUse and NumShipOfGame is 10, so child 3 is
	    // clicked. If it is thirteenth, it is past the cap and child 0 is clicked.
	    _aircraftItemPrefab.transform.parent.GetChild(AircraftSelectedIndex).GetComponent<AircraftItemShopUi>().Clicked();
	}

    /// <summary>
    /// Drone counterpart of OpenAircraftShop. It uses IndexDrone and NumDroneOfGame.
    /// </summary>
    public void OpenDroneShop()
    {
	    if (!_isInit)
	    {
		    _isInit = true;
		    InitAircraftsShop();
		    InitDronesShop();
	    }
	    HideAllContent();
	    HideAllTabs();
	    
	    CurTab = DroneTab;
	    CurContent = DroneContent;
	    DroneTab.SetSelected();
	    DroneContent.SetActive(true);
	    // A negative IndexDrone means no drone is equipped. In that case, or when the equipped
	    // drone is filtered out or lies past the items shown, the first drone in the sorted list
	    // is selected.
	    DroneSelectedIndex = MonoService<GameData>.Instance.PlayerInfo.IndexDrone >= 0
		    ? _droneUse.FindIndex(s =>
			    string.Compare(s.Name, MonoService<GameData>.Instance.DronesUpgradeData.Drones[MonoService<GameData>.Instance.PlayerInfo.IndexDrone].Name,
				    StringComparison.OrdinalIgnoreCase) == 0)
		    : 0;
	    if (DroneSelectedIndex < 0 || DroneSelectedIndex >= GameConfig.Instance.NumDroneOfGame)
		    DroneSelectedIndex = 0;
	    _droneItemPrefab.transform.parent.GetChild(DroneSelectedIndex).GetComponent<DroneItemShopUi>().Clicked();
    }

    public void HideAllTabs()
    {
	    DroneTab.SetDeselected();
	    AircraftTab.SetDeselected();
    }

    public void HideAllContent()
    {
	    AircraftContent.gameObject.SetActive(false);
	    DroneContent.gameObject.SetActive(false);
    }

    #endregion
   
    #region button action

    /// <summary>
    /// Switches to the aircraft tab and clicks the remembered ship again, so the preview and
    /// EquipmentType follow the tab.
    /// </summary>
    public void AirCraftTabClicked()
    {
	    if (UIManager.IsLockClick)
	    {
		    return;
	    }
	    SelectTab(AircraftTab, AircraftContent);
	    _aircraftItemPrefab.transform.parent.GetChild(AircraftSelectedIndex).GetComponent<AircraftItemShopUi>().Clicked();
	}

    public void DroneTabClicked()
    {
	    if (UIManager.IsLockClick)
	    {
		    return;
	    }
	    SelectTab(DroneTab, DroneContent);
	    _droneItemPrefab.transform.parent.GetChild(DroneSelectedIndex).GetComponent<DroneItemShopUi>().Clicked();
	    // The event button is only set up for ships, so it is hidden on the drone tab.
	    _btnEvent.gameObject.SetActive(false);
	}


    /// <summary>
    /// Deselects CurTab and CurContent first. Both must already be set, which OpenAircraftShop and
    /// OpenDroneShop do.
    /// </summary>
    public void SelectTab(TabScript tab, GameObject content)
    {
	    if (UIManager.IsLockClick)
	    {
		    return;
	    }
	    CurTab.SetDeselected();
	    CurContent.gameObject.SetActive(false);
	    CurTab = tab;
	    CurContent = content;
	    CurTab.SetSelected();
	    CurContent.gameObject.SetActive(true);
    }

    /// <summary>
    /// One coin button both buys and upgrades: Level -1 leads to Buy, any other level to Upgrade.
    /// The name lookup maps the filtered position to the catalogue index used by
    /// CurrentAircraftData. For example, the first ship in star order may be the fifth catalogue
    /// ship, which gives realIndex 4.
    /// </summary>
    public void ButtonCoinUpgradeClick()
    {
	    if (UIManager.IsLockClick)
	    {
		    return;
	    }
	    int realIndex = EquipmentType == EquipmentType.Ship
		    ? MonoService<GameData>.Instance.ShipsUpgradeData.GetIndex(_shipUse[AircraftSelectedIndex].Name)
		    : MonoService<GameData>.Instance.DronesUpgradeData.GetIndex(_droneUse[DroneSelectedIndex].Name);

	    var isBuy = EquipmentType == EquipmentType.Ship
		    ? MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level == -1
		    : MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level == -1;

	    if (isBuy)
	    {
		    Buy(true);
	    }
	    else
	    {
		    Upgrade(true);
	    }
	    // AfterLoadData runs only if something has subscribed to it.
	    if (PlayerInfo.AfterLoadData != null)
	    {
		    PlayerInfo.AfterLoadData();
	    }
    }

    /// <summary>
    /// Gem counterpart of ButtonCoinUpgradeClick. It passes isCoin false to Buy or Upgrade.
    /// </summary>
    public void ButtonGemUpgradeClick()
    {
	    if (UIManager.IsLockClick)
	    {
		    return;
	    }
	    int realIndex = EquipmentType == EquipmentType.Ship
		    ? MonoService<GameData>.Instance.ShipsUpgradeData.GetIndex(_shipUse[AircraftSelectedIndex].Name)
		    : MonoService<GameData>.Instance.DronesUpgradeData.GetIndex(_droneUse[DroneSelectedIndex].Name);

	    var isBuy = EquipmentType == EquipmentType.Ship
		    ? MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level == -1
		    : MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level == -1;

	    if (isBuy)
	    {
		    Buy(false);
	    }
	    else
	    {
		    Upgrade(false);
	    }
	    if (PlayerInfo.AfterLoadData != null)
	    {
		    PlayerInfo.AfterLoadData();
	    }
    }

    /// <summary>
    /// Ignored while the cooldown is still running, and for items that are already owned. isCoin
    /// has no effect on the video path of Buy.
    /// </summary>
    public void ButtonVideoBuyClick()
    {
	    if (UIManager.IsLockClick)
	    {
		    return;
	    }
	    if(!_countDownVideo.Done)
		    return;
	    int realIndex = EquipmentType == EquipmentType.Ship
		    ? MonoService<GameData>.Instance.ShipsUpgradeData.GetIndex(_shipUse[AircraftSelectedIndex].Name)
		    : MonoService<GameData>.Instance.DronesUpgradeData.GetIndex(_droneUse[DroneSelectedIndex].Name);
	    if (EquipmentType == EquipmentType.Ship)
	    {
		    if (MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level == -1)
		    {
			    Buy(false, true);
		    }

	    }
	    else
	    {
		    if (MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level == -1)
		    {
			    Buy(false, true);
		    }
	    }
    }

    #endregion

    #region utils

    /// <summary>
    /// Unlocks the selected item, either by a reward video or by paying the discounted coin or gem
    /// price. A successful unlock sets Level to 0 and refreshes the preview.
    /// </summary>
    public void Buy(bool isCoin, bool isVideo = false)
    {
	    if (UIManager.IsLockClick)
	    {
		    return;
	    }
	    int realIndex = EquipmentType == EquipmentType.Ship
		    ? MonoService<GameData>.Instance.ShipsUpgradeData.GetIndex(_shipUse[AircraftSelectedIndex].Name)
		    : MonoService<GameData>.Instance.DronesUpgradeData.GetIndex(_droneUse[DroneSelectedIndex].Name);

	    if (isVideo)
	    {
            // If no reward video is available, nothing happens.
            if (Ads.HasRewardVideo())
            {
                MonoService<GameData>.Instance.DontLoadAds();
                Ads.ShowRewardVideo("buy", () =>
                {
                    // Each watched video restarts the shared cooldown and adds one to VideoSeen.
                    // The item unlocks once VideoSeen reaches VideoCount. Example: with VideoCount
                    // 3, the third video sets VideoSeen to 3 and Level to 0.
                    _countDownVideo.StartCountDown(true);
                    var dataSave = MonoService<GameData>.Instance.CurrentAircraftData;
                    if (EquipmentType == EquipmentType.Ship)
                    {
                        var shipUpgradeData = MonoService<GameData>.Instance.ShipsUpgradeData.Ships[realIndex];
                        dataSave.Ships[realIndex].VideoSeen++;
                        if (dataSave.Ships[realIndex].VideoSeen >= shipUpgradeData.VideoCount)
                        {
                            dataSave.Ships[realIndex].Level = 0;
                        }
                        UpdateAircraftInfor();
                        MonoService<GameData>.Instance.CurrentAircraftData.SaveShip();
                    }
                    else
                    {
                        var droneUpgradeData = MonoService<GameData>.Instance.DronesUpgradeData.Drones[realIndex];
                        dataSave.Drones[realIndex].VideoSeen++;
                        if (dataSave.Drones[realIndex].VideoSeen >= droneUpgradeData.VideoCount)
                        {
                            dataSave.Drones[realIndex].Level = 0;
                        }
                        UpdateDroneInfor();
                        MonoService<GameData>.Instance.CurrentAircraftData.SaveDrone();
                    }
                }, null, 0f, 0.05f);
            }
	    }
	    else
		{
		    var playInfor = MonoService<GameData>.Instance.PlayerInfo;
		    if (EquipmentType == EquipmentType.Ship)
		    {
			    var aircraftData = MonoService<GameData>.Instance.ShipsUpgradeData.Ships[realIndex];
			    // The rank discount is a fraction taken off the price, and the result is rounded
			    // up. Example: a price of 999 with Discount 0.15 gives 999 × 0.85 = 849.15, which
			    // costs 850.
			    float discount = 1f - MonoService<GameData>.Instance.GetRankInfo().Discount;
			    var cost = Mathf.CeilToInt((isCoin ? aircraftData.CoinPrice : aircraftData.GemPrice) * discount);
			    // UseGold and UseGem report whether the charge went through. If it failed, the
			    // announcement offers more of the currency that was tried.
			    if (isCoin ? playInfor.UseGold(cost) : playInfor.UseGem(cost))
			    {
				    // Level 0 means owned at base level. The purchase is logged with level 0.
				    MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level = 0;
				    UpdateAircraftInfor();
				    MonoService<GameData>.Instance.CurrentAircraftData.SaveShip();
				    LogEvent.BuyAircraft(realIndex, EquipmentType, 0);
			    }
			    else
			    {
				    UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?", isCoin?TypeReward.Gold:TypeReward.Gem);
			    }
		    }
		    else
		    {
			    var droneData = MonoService<GameData>.Instance.DronesUpgradeData.Drones[realIndex];
			    float discount = 1f - MonoService<GameData>.Instance.GetRankInfo().Discount;
			    var cost = Mathf.CeilToInt((isCoin ? droneData.CoinPrice : droneData.GemPrice) * discount);
			    if (isCoin ? playInfor.UseGold(cost) : playInfor.UseGem(cost))
			    {
				    MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level = 0;
				    UpdateDroneInfor();
				    MonoService<GameData>.Instance.CurrentAircraftData.SaveDrone();
				    LogEvent.BuyAircraft(realIndex, EquipmentType, 0);
			    }
			    else
			    {
				    UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?", isCoin?TypeReward.Gold:TypeReward.Gem);
			    }
		    }
	    }
    }

    /// <summary>
    /// Charges the price stored at Levels[current level], so Levels[k] is the cost of going from
    /// level k to level k+1. Example: at level 2 of 5, it pays Levels[2] and the preview then shows
    /// "Lvl  3/5". The save happens inside UpdateAircraftInfor or UpdateDroneInfor.
    /// </summary>
    public void Upgrade(bool isCoin)
    {
	    if (UIManager.IsLockClick)
	    {
		    return;
	    }
	    int realIndex = EquipmentType == EquipmentType.Ship
		    ? MonoService<GameData>.Instance.ShipsUpgradeData.GetIndex(_shipUse[AircraftSelectedIndex].Name)
		    : MonoService<GameData>.Instance.DronesUpgradeData.GetIndex(_droneUse[DroneSelectedIndex].Name);

	    if (EquipmentType == EquipmentType.Ship)
	    {
		    var data = MonoService<GameData>.Instance.ShipsUpgradeData.Ships[realIndex];
		    var playInfor = MonoService<GameData>.Instance.PlayerInfo;
		    float discount = 1f - MonoService<GameData>.Instance.GetRankInfo().Discount;
		    var cost = Mathf.CeilToInt((isCoin ? data.Levels[MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level].Coin : data.Levels[MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level].Gem) * discount);
		    if (isCoin ? playInfor.UseGold(cost) : playInfor.UseGem(cost))
		    {
			    // Level only rises while it is below Levels.Count, which is the maximum level.
			    if (MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level <
			        MonoService<GameData>.Instance.ShipsUpgradeData.Ships[realIndex].Levels.Count)
			    {
				    MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level++;
				    UpdateAircraftInfor();
				    LogEvent.BuyAircraft(realIndex, EquipmentType, MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level);
			    }
		    }
		    else
		    {
			    UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?", isCoin ? TypeReward.Gold : TypeReward.Gem);
		    }
	    }
	    else
	    {
		    var data = MonoService<GameData>.Instance.DronesUpgradeData.Drones[realIndex];
		    var playInfor = MonoService<GameData>.Instance.PlayerInfo;
		    float discount = 1f - MonoService<GameData>.Instance.GetRankInfo().Discount;
		    var cost = Mathf.CeilToInt((isCoin ? data.Levels[MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level].Coin : data.Levels[MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level].Gem) * discount);
		    if (isCoin ? playInfor.UseGold(cost) : playInfor.UseGem(cost))
		    {
			    if (MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level <
			        MonoService<GameData>.Instance.DronesUpgradeData.Drones[realIndex].Levels.Count)
			    {
				    MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level++;
				    UpdateDroneInfor();
				    LogEvent.BuyAircraft(realIndex, EquipmentType, MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level);
			    }
		    }
		    else
		    {
			    UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?", isCoin ? TypeReward.Gold : TypeReward.Gem);
		    }
	    }
    }

    #endregion

    #region shop
	/// <summary>
	/// For an owned item, writes "Lvl  current/max", where max is the number of entries in Levels.
	/// For an unowned item it writes empty text.
	/// </summary>
	private void UpdateDroneShipPreviewLevel()
	{
		int realIndex = EquipmentType == EquipmentType.Ship
			? MonoService<GameData>.Instance.ShipsUpgradeData.GetIndex(_shipUse[AircraftSelectedIndex].Name)
			: MonoService<GameData>.Instance.DronesUpgradeData.GetIndex(_droneUse[DroneSelectedIndex].Name);
		if (EquipmentType == EquipmentType.Ship)
		{
			if (MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level >= 0)
			{
				_previewLevel.text = "Lvl  " + MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level + "/" + MonoService<GameData>.Instance.ShipsUpgradeData.Ships[realIndex].Levels.Count;
			}
			else
			{
				_previewLevel.text = string.Empty;
			}
		}
		else
		{
			if (MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level >= 0)
			{
				_previewLevel.text = "Lvl  " + MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level + "/" + MonoService<GameData>.Instance.DronesUpgradeData.Drones[realIndex].Levels.Count;
			}
			else
			{
				_previewLevel.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Saves ship data, refreshes the level text, then clicks the selected item view again so the
	/// whole preview reflects the new state.
	/// </summary>
	public void UpdateAircraftInfor()
	{
		MonoService<GameData>.Instance.CurrentAircraftData.SaveShip();
		UpdateDroneShipPreviewLevel();
		var comp = _aircraftItemPrefab.transform.parent.GetChild(AircraftSelectedIndex).GetComponent<AircraftItemShopUi>();
		comp.UpdateTextLevel();
		comp.Clicked();
	}

	public void UpdateDroneInfor()
	{
		MonoService<GameData>.Instance.CurrentAircraftData.SaveDrone();
		UpdateDroneShipPreviewLevel();
		var comp = _droneItemPrefab.transform.parent.GetChild(DroneSelectedIndex).GetComponent<DroneItemShopUi>();
		comp.UpdateTextLevel();
		comp.Clicked();
	}

	/// <summary>
	/// Khoi tao scroll view rut gon
	/// </summary>
	public void InitAircraftsShop()
	{
		var allShips = MonoService<GameData>.Instance.ShipsUpgradeData.Ships;
		// Keeps ships whose Region is All, or whose region name matches GameData.Region ignoring
		// case.
		var arrangeList = allShips.FindAll(s => s.Region == Region.All || string.Compare(s.Region.ToString(), GameData.Region, StringComparison.OrdinalIgnoreCase) == 0);
		// OrderBy is a stable sort, so ships with equal Star keep their catalogue order.
		_shipUse = arrangeList.OrderBy(data => data.Star).ToList();
		var tempLen = _shipUse.Count;
		var instanceTransform = _aircraftItemPrefab.transform.parent;
		// The prefab is itself a child of this parent and counts toward childCount. Only missing
		// views are cloned, up to NumShipOfGame. Example: 1 existing child and 6 ships create 5
		// clones. A second run creates none, and children beyond the list are left as they are.
		for (int i = instanceTransform.childCount; i < tempLen && i < GameConfig.Instance.NumShipOfGame; i++)
			Instantiate(_aircraftItemPrefab, instanceTransform);
		// Filling child i with _shipUse[i] is what lets AircraftSelectedIndex double as a child
		// index.
		for (int i = 0; i < tempLen && i < GameConfig.Instance.NumShipOfGame; i++)
			instanceTransform.GetChild(i).GetComponent<AircraftItemShopUi>().Init(_shipUse[i]);
	}

	/// <summary>
	/// Shows the given ship in the preview and sets the buy, upgrade and equip controls from its
	/// saved Level. It also makes Ship the target of the action buttons.
	/// </summary>
	public void UpdateAircraftInfor(AircraftItemShopUi aircraft)
	{
		AircraftSelectedIndex = _shipUse.FindIndex(s => string.Compare(aircraft.Data.Name, s.Name, StringComparison.OrdinalIgnoreCase) == 0);
		var discount = 1f - MonoService<GameData>.Instance.GetRankInfo().Discount;
		var realIndex = MonoService<GameData>.Instance.ShipsUpgradeData.Ships.FindIndex(s => string.Compare(aircraft.Data.Name, s.Name, StringComparison.OrdinalIgnoreCase) == 0);
		EquipmentType = EquipmentType.Ship;
		
		_previewIcon.sprite = aircraft.Data.Icon;
		_previewIcon.SetSizeFollowWidth(192);
		// The running tween is killed before the text is cleared, so a quick reselect does not
		// keep typing the old text.
		_previewName.DOKill();
		_previewName.text = string.Empty;
		_previewName.DOText(_shipUse[AircraftSelectedIndex].Name, _timeChange, false, ModeText).SetEase(Ease.Linear);
		_txtInformation.DOKill();
		_txtInformation.DOText(_shipUse[AircraftSelectedIndex].GetBase(MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level)
			, _timeChange/2, false, ScrambleMode.Numerals).SetEase(Ease.Linear);
		UpdateDroneShipPreviewLevel();
		_previewDescription.DOKill();
		_previewDescription.text = string.Empty;
		_previewDescription.DOText(_shipUse[AircraftSelectedIndex].ToString(MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level)
			, _timeChange, false, ModeText).SetEase(Ease.Linear);
		// Shows the first Star star objects and hides the rest. Star must not exceed the number of
		// children under _previewStar.
		for (int i = 0; i < aircraft.Data.Star; i++)
			_previewStar.GetChild(i).gameObject.SetActive(true);
		for (int i = aircraft.Data.Star; i < _previewStar.childCount; i++)
			_previewStar.GetChild(i).gameObject.SetActive(false);

		_objSelect.SetParent(aircraft.transform);
		_objSelect.anchoredPosition = _objSelectAnchorPosition;
		// The try button appears only for ships that are not owned.
		_objTryButton.SetActive(MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level == -1);
		if (MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level == -1)
		{
			_objBuy.SetActive(true);
			_objUpgrade.SetActive(false);
			_objMaxUpgrage.SetActive(false);

			_btnEquip.interactable = false;
			_imgEquip.sprite = _lock;
			_imgEquip.SetNativeSize();
			// A positive VideoCount with ads enabled offers a video unlock and shows progress as
			// seen/needed, for example "1/3".
			if (aircraft.Data.VideoCount > 0 && Build.IsAdsEnable)
			{
				_group1.SetActive(false);
				_buttonVideo.SetActive(true);
				_txtVideoValue.text = (MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].VideoSeen) + "/" + aircraft.Data.VideoCount;
				_txtCountDownVideo.gameObject.SetActive(true);
				_btnEvent.gameObject.SetActive(false);
			}
			else if (aircraft.Data.VideoCount == -1)
			{
				_group1.SetActive(false);
				_buttonVideo.SetActive(false);
				_objBuy.SetActive(false);
				_txtCountDownVideo.gameObject.SetActive(true);
				_btnEvent.gameObject.SetActive(false);
			}
			else
			{
				// Halloween ships get the event button, styled through SetBtnEvent, which leads to
				// the Halloween page instead of a price.
				if (aircraft.Data.Event == SpecialEvent.Halloween)
				{
					_group1.SetActive(false);
					_buttonVideo.SetActive(false);
					_btnEvent.gameObject.SetActive(true);
					_txtCountDownVideo.gameObject.SetActive(false);
					SetBtnEvent(SpecialEvent.Halloween);
					// Taken off first, so selecting a Halloween ship again leaves one listener.
					_btnEvent.onClick.RemoveListener(ButtonHalloweenClick);
					_btnEvent.onClick.AddListener(ButtonHalloweenClick);
				}
				
				else
				{
					// Shows discounted prices. This branch also handles a positive VideoCount when
					// ads are disabled.
					_group1.SetActive(true);
					_buttonVideo.SetActive(false);
					_txtCoinValue.text = (Mathf.CeilToInt(aircraft.Data.CoinPrice * discount)).ToString();
					_txtGemValue.text = (Mathf.CeilToInt(aircraft.Data.GemPrice * discount)).ToString();
					_txtCountDownVideo.gameObject.SetActive(false);
					_btnEvent.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			// Owned ship: equipping is enabled and the sprite shows whether it is the equipped
			// one. A Level at or above Levels.Count counts as maxed, and the prices are hidden.
			_objBuy.SetActive(false);
			
			_group1.SetActive(true);
			_buttonVideo.SetActive(false);
			_btnEquip.interactable = true;
			_btnEvent.gameObject.SetActive(false);
			_imgEquip.sprite = MonoService<GameData>.Instance.PlayerInfo.IndexShip == realIndex ? _equiped : _equip;
			_imgEquip.SetNativeSize();
			if (MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level >= aircraft.Data.Levels.Count)
			{
				_objUpgrade.SetActive(false);
				_objMaxUpgrage.SetActive(true);
				_group1.SetActive(false);
			}
			else
			{
				// Levels[Level] is the next upgrade's price. Example: at level 1, the prices come
				// from Levels[1] with the discount applied and rounded up.
				var level = aircraft.Data.Levels[MonoService<GameData>.Instance.CurrentAircraftData.Ships[realIndex].Level];
				_txtCoinValue.text = (Mathf.CeilToInt(level.Coin * discount)).ToString();
				_txtGemValue.text = (Mathf.CeilToInt(level.Gem * discount)).ToString();
				_group1.SetActive(true);
				_objUpgrade.SetActive(true);
				_objMaxUpgrage.SetActive(false);
			}
		}
	}
	#endregion

	#region Drones
	/// <summary>
	/// Khoi tao scroll view rut gon
	/// </summary>
	public void InitDronesShop()
	{
		// Same filtering and fill scheme as InitAircraftsShop, but sorted by NumberStar and capped
		// at NumDroneOfGame.
		var allDrones = MonoService<GameData>.Instance.DronesUpgradeData.Drones;
		var arrangeList = allDrones.FindAll(s => s.Region == Region.All || string.Compare(s.Region.ToString(), GameData.Region, StringComparison.OrdinalIgnoreCase) == 0);
		_droneUse = arrangeList.OrderBy(data => data.NumberStar).ToList();
		int tempLen = _droneUse.Count;
		var instanceTransform = _droneItemPrefab.transform.parent;
		for (int i = instanceTransform.childCount; i < tempLen && i < GameConfig.Instance.NumDroneOfGame; i++)
			Instantiate(_droneItemPrefab, instanceTransform);
		for (int i = 0; i < tempLen && i < GameConfig.Instance.NumDroneOfGame; i++)
			instanceTransform.GetChild(i).GetComponent<DroneItemShopUi>().Init(_droneUse[i]);
	}

	/// <summary>
	/// Drone counterpart of UpdateAircraftInfor(item). It always hides the event button, uses an
	/// icon width of 100 and clears the information text before tweening it. It also makes Drone
	/// the target of the action buttons.
	/// </summary>
	public void UpdateDroneInfor(DroneItemShopUi drone)
	{
		_btnEvent.gameObject.SetActive(false);
		DroneSelectedIndex = _droneUse.FindIndex(s => string.Compare(drone.Data.Name, s.Name, StringComparison.OrdinalIgnoreCase) == 0);
		var discount = 1f - MonoService<GameData>.Instance.GetRankInfo().Discount;
		var realIndex = MonoService<GameData>.Instance.DronesUpgradeData.GetIndex(drone.Data.Name);
		EquipmentType = EquipmentType.Drone;
		_previewIcon.sprite = drone.Data.Icon;
		_previewIcon.SetSizeFollowWidth(100);
		_previewName.DOKill();
		_previewName.text = string.Empty;
		_previewName.DOText(_droneUse[DroneSelectedIndex].Name, _timeChange, false, ModeText).SetEase(Ease.Linear);
		_txtInformation.DOKill();
		_txtInformation.text = string.Empty;
		_txtInformation.DOText(_droneUse[DroneSelectedIndex].GetBase(MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level)
			, _timeChange/2, false, ScrambleMode.Numerals).SetEase(Ease.Linear);
		UpdateDroneShipPreviewLevel();
		_previewDescription.DOKill();
		_previewDescription.text = string.Empty;
		_previewDescription.DOText(_droneUse[DroneSelectedIndex].ToString(MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level)
			, _timeChange, false, ModeText).SetEase(Ease.Linear);
		for (int i = 0; i < drone.Data.NumberStar; i++)
			_previewStar.GetChild(i).gameObject.SetActive(true);
		for (int i = drone.Data.NumberStar; i < _previewStar.childCount; i++)
			_previewStar.GetChild(i).gameObject.SetActive(false);
		_objSelect.SetParent(drone.transform);
		_objSelect.anchoredPosition = _objSelectAnchorPosition;
		_objTryButton.SetActive(MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level == -1);
		if (MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level == -1)
		{
			_objBuy.SetActive(true);
			_objUpgrade.SetActive(false);
			_objMaxUpgrage.SetActive(false);
			_btnEquip.interactable = false;
			_imgEquip.sprite = _lock;
			_imgEquip.SetNativeSize();
			// As for ships: a positive VideoCount unlocks by video when ads are enabled, and a
			// VideoCount of -1 hides every purchase control.
			if (drone.Data.VideoCount > 0 && Build.IsAdsEnable)
			{
				_group1.SetActive(false);
				_buttonVideo.SetActive(true);
				_txtVideoValue.text = (MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].VideoSeen) + "/" + drone.Data.VideoCount;
			}
			else if (drone.Data.VideoCount == -1)
			{
				_group1.SetActive(false);
				_buttonVideo.SetActive(false);
				_objBuy.SetActive(false);
			}
			else
			{
				_group1.SetActive(true);
				_buttonVideo.SetActive(false);
				_txtCoinValue.text = (Mathf.CeilToInt(drone.Data.CoinPrice * discount)).ToString();
				_txtGemValue.text = (Mathf.CeilToInt(drone.Data.GemPrice * discount)).ToString();
			}
		}
		else
		{
			_objBuy.SetActive(false);
			_btnEquip.interactable = true;
			_group1.SetActive(true);
			_buttonVideo.SetActive(false);
			_imgEquip.sprite = MonoService<GameData>.Instance.PlayerInfo.IndexDrone == realIndex ? _equiped : _equip;
			_imgEquip.SetNativeSize();
			// A Level at or above Levels.Count counts as maxed, so the prices are hidden and the
			// max marker is shown.
			if (MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level >= drone.Data.Levels.Count)
			{
				_objUpgrade.SetActive(false);
				_objMaxUpgrage.SetActive(true);
				_group1.SetActive(false);
			}
			else
			{
				_txtCoinValue.text = (Mathf.CeilToInt(drone.Data.Levels[MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level].Coin * discount)).ToString();
				_txtGemValue.text = (Mathf.CeilToInt(drone.Data.Levels[MonoService<GameData>.Instance.CurrentAircraftData.Drones[realIndex].Level].Gem * discount)).ToString();
				_group1.SetActive(true);
				_objUpgrade.SetActive(true);
				_objMaxUpgrage.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Equips the selected item by storing its catalogue index in IndexShip or IndexDrone. It does
	/// nothing if that item is already equipped. Ownership is not checked here; the preview methods
	/// disable _btnEquip for items with Level -1.
	/// </summary>
	public void ButtonSelect()
	{
		if (UIManager.IsLockClick)
		{
			return;
		}
		int realIndex = EquipmentType == EquipmentType.Ship
			? MonoService<GameData>.Instance.ShipsUpgradeData.GetIndex(_shipUse[AircraftSelectedIndex].Name)
			: MonoService<GameData>.Instance.DronesUpgradeData.GetIndex(_droneUse[DroneSelectedIndex].Name);

		var isExisted = EquipmentType == EquipmentType.Ship
			? MonoService<GameData>.Instance.PlayerInfo.IndexShip == realIndex
			: MonoService<GameData>.Instance.PlayerInfo.IndexDrone == realIndex;
		if (isExisted)
		{
			return;
		}

		if (EquipmentType == EquipmentType.Ship)
		{
			MonoService<GameData>.Instance.PlayerInfo.IndexShip = realIndex;
			// Clicking the item view again switches the equip sprite to _equiped.
			_aircraftItemPrefab.transform.parent.GetChild(AircraftSelectedIndex).GetComponent<AircraftItemShopUi>()
				.Clicked();
		}
		else
		{
			MonoService<GameData>.Instance.PlayerInfo.IndexDrone = realIndex;
			_droneItemPrefab.transform.parent.GetChild(DroneSelectedIndex).GetComponent<DroneItemShopUi>().Clicked();
		}

		if (PlayerInfo.AfterLoadData != null)
		{
			PlayerInfo.AfterLoadData();
		}

		// Player data is saved after AfterLoadData has run.
		MonoService<GameData>.Instance.PlayerInfo.SaveData();
	}
	#endregion

    #region delegate

	/// <summary>
	/// Rebuilds both filtered lists and their item views, reusing the views that already exist.
	/// </summary>
	public void RepairAfterLoad()
	{
		InitAircraftsShop();
		InitDronesShop();
	}

    /// <summary>
    /// Vao nhan vat duoc test luon
    ///	</summary>
    public void TryShip()
    {
	    if (UIManager.IsLockClick)
	    {
		    return;
	    }
	    int realIndex = EquipmentType == EquipmentType.Ship
		    ? MonoService<GameData>.Instance.ShipsUpgradeData.GetIndex(_shipUse[AircraftSelectedIndex].Name)
		    : MonoService<GameData>.Instance.DronesUpgradeData.GetIndex(_droneUse[DroneSelectedIndex].Name);

	    // Starts a normal game at level 0 in try mode. ShopClose records where to go afterward:
	    // level select if that page is active, otherwise home.
	    Service<GamePlayState>.Instance.ModePlay = ModePlay.Normal;
	    Service<GamePlayState>.Instance.CurrentLevelSelect = 0;
	    Service<GamePlayState>.Instance.IsTry = true;
	    UIManager.ShopClose = UIManager.Instance.SelectLevelPage.gameObject.activeInHierarchy
		    ? ShopClose.ToLevelSelect
		    : ShopClose.ToHome;
	    
	    // The currently equipped ship and drone are read first, so only the slot being tried is
	    // replaced. PlayerInfo itself is not changed.
	    var dronusedef = MonoService<GameData>.Instance.PlayerInfo.IndexDrone;
	    var shipdef = MonoService<GameData>.Instance.PlayerInfo.IndexShip;
	    if (EquipmentType == EquipmentType.Ship)
	    {
		    Service<GamePlayState>.Instance.ItemUse = -1;
		    Service<GamePlayState>.Instance.ShipIndex = realIndex;
		    Service<GamePlayState>.Instance.DroneIndex = dronusedef;
	    }
	    else
	    {
		    Service<GamePlayState>.Instance.ItemUse = -1;
		    Service<GamePlayState>.Instance.ShipIndex = shipdef;
		    Service<GamePlayState>.Instance.DroneIndex = realIndex;
	    }

	    Service<LoadingController>.Instance.LoadGamingScene();
    }

    public void ClosePage()
    {
	    HideToNextToNewPage();
    }
    /// <summary>
    /// Sprite and title for one special event's button. Entries sit at the position of their
    /// SpecialEvent value.
    /// </summary>
    [Serializable]
    public class BtnEvent
    {
	    public Sprite btnSprite;
	    public string txtTitle;
    }
    /// <summary>
    /// The title is written to the Text component on the button's first child.
    /// </summary>
    private void SetBtnEvent(SpecialEvent sEvent)
    {
	    _btnEvent.GetComponent<Image>().sprite = _lsBtnEvent[(int) sEvent].btnSprite;
	    _btnEvent.transform.GetChild(0).GetComponent<Text>().text = _lsBtnEvent[(int) sEvent].txtTitle;
    }

    /// <summary>
    /// Opens the Halloween page and hides this page and the home page. The exchange view moves to
    /// its ship section, and isFromShip records where the player came from.
    /// </summary>
    public void ButtonHalloweenClick()
    {
	    UIManager.Instance.HalloweenPage.ShowPage();
	    gameObject.SetActive(false);
	    UIManager.Instance.HomePage.gameObject.SetActive(false);
	    UIManager.Instance.HalloweenPage.exchangePage.MoveToShip(); 
	    UIManager.Instance.HalloweenPage.isFromShip = true;
    }
    #endregion
}
