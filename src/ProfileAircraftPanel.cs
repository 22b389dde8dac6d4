/*
 * Shows the player's favorite ship on the profile page. Each time the panel is enabled, it reads
 * the favorite ship index from the player profile. It uses that one index for the owned-ship data,
 * the upgrade data and the animation asset, then fills the name, level, power and win-rate labels.
 * The change button is wired once in Start and opens the change popup in ship mode.
 */
using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;
using DG.Tweening;
using Spine.Unity;

public class ProfileAircraftPanel : MonoBehaviour
{
    [SerializeField] private ButtonAnimation _btnChange;
    [SerializeField] private Text _txtName;
    [SerializeField] private Text _txtLvl;
    [SerializeField] private Text _txtPower;
    [SerializeField] private Text _txtWinrate;
    [SerializeField] private SkeletonGraphic _ship;

    /// <summary>
    /// Fills the serialized references from fixed child paths, so the hierarchy must keep
    /// "ShipIcon", its "btnChange" child and the "TxtSet" labels.
    /// </summary>
    [ContextMenu("Init")]
    void Init() {
        _ship = transform.Find("ShipIcon").GetComponent<SkeletonGraphic>();
        _btnChange = _ship.transform.Find("btnChange").GetComponent<ButtonAnimation>();
        
        _txtLvl = transform.Find("TxtSet/txtLvl").GetComponent<Text>();
        _txtName = transform.Find("TxtSet/txtName").GetComponent<Text>();
        _txtPower = transform.Find("TxtSet/txtPower").GetComponent<Text>();
        _txtWinrate = transform.Find("TxtSet/txtWinrate").GetComponent<Text>();
    }

    /// <summary>
    /// OnEnable runs on every activation while Start runs once, so the display refreshes each time
    /// the panel is shown but the listener is added only once.
    /// </summary>
    private void OnEnable() {
        UpdateShipInfor();
    }
    void Start()
    {
        _btnChange.onClick.AddListener(OnChangeClick);

    }
    public void UpdateShipInfor() 
    {
        int index = MonoService<GameData>.Instance.PlayerInfo.PlayerProfile.FavoriteShipID;
        ShipDataInfor currentShip = MonoService<GameData>.Instance.CurrentAircraftData.Ships[index];
        ShipUpgradeData shipData = MonoService<GameData>.Instance.ShipsUpgradeData.Ships[index];
        int level = currentShip.Level;
        
        _ship.skeletonDataAsset = UIManager.Instance.HomePage.MainPanel.ShipAniData[index];
        // Skin names count from zero while Rank counts from one, so rank 3 loads "Skin_Lv2".
        _ship.initialSkinName = $"Skin_Lv{currentShip.Rank - 1}";
        _ship.Initialize(true);

        _txtName.text = $"Name: {shipData.Name}";
        _txtLvl.text = $"Level: {level}";
        // Level 0 uses the base power; otherwise Levels is zero-based, so level 2 reads Levels[1].
        int power = level == 0 ? shipData.CombatPower : shipData.Levels[level - 1].CombatPower;
        _txtPower.text = $"Power: {power}";

        // With no fights the text is "100 %"; otherwise 3 wins in 4 fights give 0.75, which the
        // "P" format shows as a percentage in the current culture.
        string winrate = currentShip.Fight == 0 ? "100 %" : ((float)currentShip.Win / currentShip.Fight).ToString("P");
        _txtWinrate.text = $"Winrate: {winrate}";
    }

    private void OnChangeClick() {
        UIManager.Instance.ProfilePage.ChangePopup.OpenChangeItem(ProfileChangeType.Ship);
    }
}
