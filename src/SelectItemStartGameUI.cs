/*
 * Runs the pre-game page: it lists the start items the player can pick, shows the selected level's
 * fuel cost, coin reward, enemy power or endless records, shows the equipped ship and drone, and
 * starts the match. Start wires the buttons and does the first LoadData, and later enables reload
 * the page. While the page is enabled, SetupShipAndDroid also reruns on each
 * PlayerInfo.AfterLoadData. PlayGame checks fuel, and in Normal mode combat power, before LoadGame
 * spends the fuel and loads the gameplay scene.
 */
using System;
using DG.Tweening;
using Sydelio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Sydelio.Common;

public class SelectItemStartGameUI : MonoBehaviour
{
    #region var

    [SerializeField] PopupBuyItem _buyItem;

    [Header("PLAYER INFO")]
    [SerializeField] Image _ship;
    [SerializeField] Image _droid;
    [SerializeField] Text _playerCp;
    /// <summary>
    /// Index of the chosen start item, or -1 for none; reset on every enable and on every LoadData.
    /// </summary>
    [SerializeField] int _itemSelect;

    [SerializeField] Text _endlessWave;
    [SerializeField] Text _endlessScore;
    [Header("MAP INFO")]
    [SerializeField] Text _level;
    [SerializeField] Text _goldGet;
    [SerializeField] Text _levelCombatPower;
    [SerializeField] GameObject _warning;
    [SerializeField] Text _fuelCost;
    [SerializeField] RectTransform _selectPanel;
    [SerializeField] GameObject _groupReward;
    [SerializeField] Image _imgItemBomb;
    
    /// <summary>
    /// Set after Start's first load, so OnEnable, which runs before Start, does not load twice on
    /// first activation.
    /// </summary>
    bool _isLoaded = false;
    public Action BackButton;
    public ButtonUseItem[] Items;
    [SerializeField] AircraftPartShow[] _partShows;
    [SerializeField] ButtonAnimation _btnExit;
    [SerializeField] ButtonAnimation _btnPlay;

    [Header("Endless")]
    [SerializeField] Transform _endlessItemSelect;
    [SerializeField] GameObject _endlessItemGroup;
    [SerializeField] Transform _itemInfor;

    float _currentLevelCp;


    #endregion

    #region get

    public int ItemSelect => _itemSelect;

    #endregion

    #region Unity Method

    private void OnEnable()
    {
        if (_isLoaded)
            LoadData();
        // Subscribed here and removed in OnDisable, so the handler runs only while the page is
        // enabled and is never added twice.
        PlayerInfo.AfterLoadData += SetupShipAndDroid;
        _itemSelect = -1;
        _selectPanel.gameObject.SetActive(false);
        _selectPanel.GetComponent<Image>().SetSizeFollowWidth(145);
    }

    void Start()
    {
        _btnExit.onClick.AddListener(() =>
        {
            BackButton();
        });
        _btnPlay.onClick.AddListener(PlayGame);
        LoadData();
        _isLoaded = true;
    }

    public void LoadData()
    {
        LoadDataForButton();
        LoadDataMap();
        SetupShipAndDroid();
        var card = MonoService<GameData>.Instance.GetInformationCard();
        // A Missiles information card swaps in the card's in-game icon; with no card or another
        // card, the config bomb sprite is used.
        _imgItemBomb.sprite = (card != null && card.Name == CardType.Missiles) ? card.IconInGame : DataConfig.Instance.BombSprite;
        _imgItemBomb.SetNativeSize();
        _itemSelect = -1;
    }
    private void OnDisable()
    {
        PlayerInfo.AfterLoadData -= SetupShipAndDroid;
    }
    #endregion

    #region Functions

    void LoadDataForButton()
    {
        var data = MonoService<GameData>.Instance.StartItemData;
        // Buttons beyond the configured start item count are hidden, so the Items array may be
        // longer than the data.
        for(int i = 0; i < Items.Length; i++)
        {
            if (i < data.Items.Count)
            {
                // A copy of i for the closures; if they captured i itself, every button would see
                // its final value, Items.Length.
                int index = i;
                Items[i].SetData(data.Items[i].Icon,
                    MonoService<GameData>.Instance.PlayerInfo.NumberItem[i], () => LoadBuyItem(data.Items[index], index),
                    SetBoundSelectItem, () => {
                        // Clicking toggles the item: a usable item not already selected becomes
                        // selected and gets the highlight, while clicking the selected item again
                        // or an unusable one clears the choice to -1. With _itemSelect 2, clicking
                        // item 2 sets -1 and hides the highlight.
                        var isActive = (_itemSelect != index && MonoService<GameData>.Instance.PlayerInfo.CanUseItem(index));
                        _itemSelect = isActive ? index : -1;
                        _selectPanel.gameObject.SetActive(isActive);
                        // An item the player cannot use opens the buy popup instead, which also
                        // hides this page.
                        if (!MonoService<GameData>.Instance.PlayerInfo.CanUseItem(index))
                            LoadBuyItem(data.Items[index], index);
                    });
                Items[i].gameObject.SetActive(true);
            }
            else
                Items[i].gameObject.SetActive(false);
        }
    }

    void LoadDataMap()
    {
        var currentLevel = Service<GamePlayState>.Instance.CurrentLevelSelect;
        // With no level chosen yet, every label keeps its earlier text.
        if (currentLevel < 0)
            return;
        var levelData = Service<LevelService>.Instance.GetById(currentLevel);
        int fuelCost = 0;
        int coinGet = 0;
        switch (Service<GamePlayState>.Instance.ModePlay)
        {
            case ModePlay.Normal:
                fuelCost = levelData.FuelCost;
                // Levels already passed pay the replay reward: with CurrentLevel 5, selecting 3
                // pays ReFightCoinReward and selecting 5 pays CoinReward.
                coinGet = (currentLevel < MonoService<GameData>.Instance.PlayerInfo.CurrentLevel)
                    ? levelData.ReFightCoinReward
                    : levelData.CoinReward;
                for (int i = 0; i < _partShows.Length; i++)
                {
                    _partShows[i].ShowPart(levelData, currentLevel);
                }
                break;

            case ModePlay.Endless:
                fuelCost = EndlessModeControler.FuelEndless;
                break;
            case ModePlay.Boss:
                fuelCost = BossBattleLoader.GetFuelNeed();
                break;
        }
        // A zero cost or reward shows an empty label instead of 0; coins stay 0 outside Normal
        // mode, so the gold label is empty there.
        _fuelCost.text = fuelCost == 0 ? string.Empty : fuelCost.ToString();
        _goldGet.text = coinGet == 0 ? string.Empty : coinGet.ToString();
        
        _levelCombatPower.gameObject.SetActive(Service<GamePlayState>.Instance.ModePlay == ModePlay.Normal);
        var playerCp = MonoService<GameData>.Instance.GetPlayerCp();
      
        
        // Defaults to true so the warning stays hidden in modes that show no enemy power.
        bool isHigher = true;
       
        // activeInHierarchy is true here only in Normal mode, and only while the page's parents
        // are also active.
        if (_levelCombatPower.gameObject.activeInHierarchy)
        {
            isHigher = playerCp >= levelData.CombatPower;
            if (!isHigher)
                _levelCombatPower.transform.DOScale(1.25f, 0.5f).OnComplete(() => _levelCombatPower.transform.DOScale(1f, 0.3f));
            
            // Counts the label up from 0 to the level's power over one second, and the 0 format
            // rounds each step to a whole number.
            DOTween.To((value) => { _levelCombatPower.text = $"ENEMIES POWER: {value:0}"; }, 0, levelData.CombatPower, 1);
            _levelCombatPower.color = isHigher ? Color.white : DataConfig.Instance.WarningColor;
        }
        _warning.SetActive(!isHigher && Service<GamePlayState>.Instance.ModePlay == ModePlay.Normal);
        // The reward group follows the enemy power label, so it shows only in Normal mode.
        _groupReward.SetActive(_levelCombatPower.gameObject.activeInHierarchy);
        _endlessScore.gameObject.SetActive(Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless);
        _endlessWave.gameObject.SetActive(Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless); 
        _endlessItemGroup.SetActive(Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless);

        if (_endlessScore.gameObject.activeInHierarchy)
        {
            _endlessScore.text = "Score: " + MonoService<GameData>.Instance.PlayerInfo.EndlessHighestScore;
            _endlessWave.text = "Wave: " + MonoService<GameData>.Instance.PlayerInfo.EndlessHighestWave;
        }

        switch (Service<GamePlayState>.Instance.ModePlay)
        {
            case ModePlay.Normal:
                _level.text = "LEVEL   " + LevelManager.GetLevel;
                if (MonoService<GameData>.Instance.DailyChallengeSaver.IsChallenge(LevelManager.GetLevel))
                {
                    Debug.Log("[Daily challenge] Challenge level");
                }
                break;
            case ModePlay.Endless:
                _level.text =  "ENDLESS";
                break;
            case ModePlay.Boss:
                _level.text =  "BOSS   " + 1;
                break;
            default:
                _level.text = "BOSS   " + LevelManager.GetLevel;
                break;
        }
    }

    void SetupShipAndDroid()
    {
        if (Service<GamePlayState>.Instance.CurrentLevelSelect < 0)
            return;
        var indexShip = MonoService<GameData>.Instance.PlayerInfo.IndexShip;
        var indexDrone = MonoService<GameData>.Instance.PlayerInfo.IndexDrone;

        // An index of -1, or one past the end of the aircraft list, leaves the ship with no
        // sprite, which then gets the config's zero-alpha color instead of white.
        if (indexShip != -1 && indexShip < MonoService<GameData>.Instance.CurrentAircraftData.Ships.Count)
            _ship.sprite = MonoService<GameData>.Instance.ShipsUpgradeData.Ships[indexShip].Icon;
        else
            _ship.sprite = null;
        _ship.color = _ship.sprite == null ? DataConfig.Instance.AlphaZeroColor : Color.white;
        _ship.SetNativeSize();
        // An invalid drone index disables the image instead of clearing its sprite.
        if (indexDrone != -1 && indexDrone < MonoService<GameData>.Instance.DronesUpgradeData.Drones.Count)
        {
            var drone = MonoService<GameData>.Instance.DronesUpgradeData.Drones[indexDrone];
            _droid.enabled = true;
            _droid.sprite = drone.Icon;
        }
        else
            _droid.enabled = false;
        _droid.color = _droid.sprite == null ? DataConfig.Instance.AlphaZeroColor : Color.white;
        _droid.SetNativeSize();

        _playerCp.text = $"COMBAT POWER : {MonoService<GameData>.Instance.GetPlayerCp().ToString()}";
        // Copies the equipped ship and drone indices into the shared game state for the coming
        // match.
        Service<GamePlayState>.Instance.CurPlayerIndex = MonoService<GameData>.Instance.PlayerInfo.IndexShip;
        Service<GamePlayState>.Instance.CurDroneIndex = MonoService<GameData>.Instance.PlayerInfo.IndexDrone;
        // Only Normal compares against a level's power; other modes keep the warning LoadDataMap
        // hid.
        if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Normal)
        {
            var playerCp = MonoService<GameData>.Instance.GetPlayerCp();
            var isHigher = playerCp >=
               Service<LevelService>.Instance.GetById(Service<GamePlayState>.Instance.CurrentLevelSelect).CombatPower;
            _levelCombatPower.color = isHigher ? Color.white : DataConfig.Instance.WarningColor;
            _warning.SetActive(!isHigher);
        }
    }

    /// <summary>
    /// Moves the shared selection highlight onto the clicked button, centres it and puts it at
    /// sibling index 1, so it draws after the button's first child and before any later ones.
    /// </summary>
    void SetBoundSelectItem(Transform newParent)
    {
        _selectPanel.SetParent(newParent);
        _selectPanel.localPosition = Vector2.zero;
        _selectPanel.transform.SetSiblingIndex(1);
    }

    public void LoadBuyItem(StartItemInfo data, int index)
    {
        // The popup gets BackButton as its exit action, and this page hides while the popup shows.
        _buyItem.LoadDataBuy(data, index, BackButton);
        gameObject.SetActive(false);
        _buyItem.gameObject.SetActive(true);
    }

    public void LevelItemClicked(LevelItemUI levelItem)
    {
        if (UIManager.IsLockClick)
            return;
        // Levels above the player's CurrentLevel cannot be picked, but CurrentLevel itself can.
        if (levelItem.Level > MonoService<GameData>.Instance.PlayerInfo.CurrentLevel)
            return;
        SoundController.Instance.RunClickSound();
        UIManager.Instance.SelectLevelPage.SetSelect(levelItem, () => UIManager.Instance.StartPage.ShowPage());
    }
    
    public void PlayGame()
    {
        if (UIManager.IsLockClick)
            return;
        SoundController.Instance.RunClickSound();
        // Fuel cost comes from the level in Normal mode, from the endless constant in Endless
        // mode, and is 10 for any other non-boss mode; only Normal and Endless can go on to
        // LoadGame.
        if (Service<GamePlayState>.Instance.ModePlay != ModePlay.Boss)
        {
            var level = Service<LevelService>.Instance.GetById(Service<GamePlayState>.Instance.CurrentLevelSelect);
            var fuelUse = 0; 
            switch (Service<GamePlayState>.Instance.ModePlay)
            {
                case ModePlay.Normal:
                    fuelUse = level.FuelCost;
                    break;
                case ModePlay.Endless:
                    fuelUse = EndlessModeControler.FuelEndless;
                    break;
                default:
                    fuelUse = 10;
                    break;
            }

            var canUse = MonoService<GameData>.Instance.PlayerInfo.CheckFuel(fuelUse);
            if (canUse)
            {
                var isOk = false;
                if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Normal)
                {
                    // A level power above the player's shows the combat power warning and the
                    // match does not start; equal power is allowed.
                    if (level.CombatPower > MonoService<GameData>.Instance.GetPlayerCp())
                    {
                        UIManager.Instance.StartPage.ShowWanring();
                    }
                    else
                        isOk = true;
                }else if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless)
                    isOk = true;
                if(isOk)
                    LoadGame(fuelUse);
            }
            else
                UIManager.Instance.Announce.StartAnnounce("Dont enough fuel", TypeReward.Fuel, true);
        }
        else
        {
            // Boss mode runs the boss page's play action, copies the indices and sets ItemUse to
            // -2 before the fuel check; LoadGame then replaces ItemUse with the selected item.
            UIManager.Instance.BossBattlePage.PlayGameAction();
            Service<GamePlayState>.Instance.CurPlayerIndex = MonoService<GameData>.Instance.PlayerInfo.IndexShip;
            Service<GamePlayState>.Instance.CurDroneIndex = MonoService<GameData>.Instance.PlayerInfo.IndexDrone;
            Service<GamePlayState>.Instance.ItemUse = -2;
            
            var fuelUse = BossBattleLoader.GetFuelNeed();
            var canUse = MonoService<GameData>.Instance.PlayerInfo.CheckFuel(fuelUse);
            if (canUse)
            {
                LoadGame(fuelUse);
            }
            else
                UIManager.Instance.Announce.StartAnnounce("Dont enough fuel", TypeReward.Fuel, true);
        }
    }

    public void LoadGame(int fuelUse)
    {
        // Spends the fuel, passes the selected start item to the game state, and sets ShipIndex
        // and DroneIndex to -2 before loading the gameplay scene.
        MonoService<GameData>.Instance.PlayerInfo.UseFuel(fuelUse);
        Service<GamePlayState>.Instance.ItemUse = UIManager.Instance.StartPage.ItemPage.ItemSelect;
        Service<GamePlayState>.Instance.ShipIndex = -2;
        Service<GamePlayState>.Instance.DroneIndex = -2;
        Service<LoadingController>.Instance.LoadGamingScene();
    }

    public void ButtonOpenShop(bool isShip)
    {
       
    }
    
    //Enless
    public void SetEndlessItemSelect(bool isActive, Transform parent)
    {
        _endlessItemSelect.SetParent(parent);
        _endlessItemSelect.gameObject.SetActive(isActive);
        _endlessItemSelect.localPosition = Vector3.zero;
    }
    #endregion

   

    /// <summary>
    /// Shows a tooltip 1.5 world units above the item with the given text; when hiding, the text
    /// and position stay as they were.
    /// </summary>
    public void SetItemInfor(Transform item, bool isActive, string infor)
    {
        _itemInfor.gameObject.SetActive(isActive);
        if (isActive)
        {
            _itemInfor.GetComponentInChildren<Text>().text = infor;
            _itemInfor.position = item.position + Vector3.up * 1.5f;
        }
    }
}
