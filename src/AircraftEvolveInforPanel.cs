/*
 * Shows the item count and gem price for evolving the selected aircraft, and starts the evolve.
 * Each time the panel is enabled, it reads the selected item's evolve data and the stored
 * evolve-item count, sizes a progress bar, and greys out the evolve button when too few items are
 * owned. A click spends the gems, consumes the items and starts the evolving panel's coroutine.
 * That coroutine later moves the info group and calls SetTxtProgress to animate the remaining
 * count.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class AircraftEvolveInforPanel : MonoBehaviour
{
    #region Field
    [SerializeField] private Image              _evolveItem;
    [SerializeField] private RectTransform      _itemProgress;
    [SerializeField] private Text               _txtProgress;
    [SerializeField] private Transform          _evolveInforGroup;
    [SerializeField] private ButtonAnimation    _btnEvolve;
    [SerializeField] private List<AircraftEvolveInforUI> _lsEvolveInforUI;
    /// <summary>
    /// Stored item count, set when the panel is shown and again after a paid evolve; SetTxtProgress
    /// reads it.
    /// </summary>
    private int  _curEvolveItem;
    /// <summary>
    /// Full bar width, captured in Awake before SetInfor first shrinks the bar. Reading it later
    /// would give a shrunk width.
    /// </summary>
    private float _maxSizeProgress;

    public Sprite[] StarGroup;
    public Sprite[] InforIcon;
    #endregion

    /// <summary>
    /// Editor context-menu helper that rebuilds the serialized row list from the group's children,
    /// in child order.
    /// </summary>
    [ContextMenu("Init")]
    private void Init()
    {
        GetLsEvolveInfor();
    }

    private void GetLsEvolveInfor()
    {
        _lsEvolveInforUI.Clear();
        for (int i = 0; i < _evolveInforGroup.childCount; i++)
        {
            _lsEvolveInforUI.Add(_evolveInforGroup.GetChild(i).GetComponent<AircraftEvolveInforUI>());
        }
    }

    private void Awake()
    {
        _maxSizeProgress = _itemProgress.sizeDelta.x;
        _btnEvolve.onClick.AddListener(OnEvolveClick);
    }

    private void OnEnable()
    {
        SetInfor();
    }

    private void SetInfor()
    {
        AircraftDataShow itemInfo = (AircraftDataShow)UIManager.Instance.EquipmentPage.MainItemSelect;
        // Evolve step 0 supplies both the gem price on the button and the item count needed.
        AircraftEvolveData nextData = itemInfo.GetEvolveData(0);
        AircraftData aircraftData = MonoService<GameData>.Instance.CurrentAircraftData;
        Text txtBtnEvolve = _btnEvolve.GetComponentInChildren<Text>();
        txtBtnEvolve.text = PriceShower.ShowPrice(nextData.GemNum, true);
        // The ship/drone flag and the static selected index pick the stored record; OnEvolveClick
        // and the evolving panel use the same pair.
        _curEvolveItem = aircraftData.GetAircraftInfor(EquipmentPage.TypeItemSelected == EquipmentType.Ship, EquipmentPage.OldIndexItemSelect).EvolveItemNum;
        var neededItem = nextData.ItemNum;
        _txtProgress.text = $"{_curEvolveItem}/{neededItem}";
        // Bar width scales with the ratio of owned to needed items, e.g. 3 of 10 items on a 400 px
        // bar gives 120 px; surplus items leave it full.
        _itemProgress.sizeDelta = new Vector2(Mathf.Min((float)_curEvolveItem / neededItem, 1f) * _maxSizeProgress, _itemProgress.sizeDelta.y);
        _evolveItem.sprite = itemInfo.EvolveItemIcon;
        GameHelper.SetSizeFollowWidth(_evolveItem, 80);
        // The button is only usable once owned items reach the needed count. Gems are checked
        // later, on click.
        if (_curEvolveItem < neededItem)
        {
            _btnEvolve.interactable = false;
            _btnEvolve.GetComponent<Image>().sprite = DataConfig.Instance.BtnDeactiveGray;
            txtBtnEvolve.color = DataConfig.Instance.ColorLevelCantPlay;
        }
        else
        {
            _btnEvolve.interactable = true;
            _btnEvolve.GetComponent<Image>().sprite = DataConfig.Instance.BtnActiveBlue;
            txtBtnEvolve.color = DataConfig.Instance.BlueTxtColor;
        }
        ShowEvolveInfor();
    }

    private void ShowEvolveInfor()
    {
        // Each row decides its own visibility and type from the same evolve step.
        _lsEvolveInforUI.ForEach(infor => infor.CheckActive());
    }

    private void OnEvolveClick()
    {
        AircraftDataShow item = (AircraftDataShow)UIManager.Instance.EquipmentPage.MainItemSelect;
        AircraftEvolveData nextData = item.GetEvolveData(0);
        // Items are consumed only when the gem payment succeeds; otherwise a notice is shown and
        // no data changes.
        if (MonoService<GameData>.Instance.PlayerInfo.UseGem(nextData.GemNum, true))
        {
            MonoService<GameData>.Instance.CurrentAircraftData.UseEvolveItem(EquipmentPage.TypeItemSelected == EquipmentType.Ship, EquipmentPage.OldIndexItemSelect, nextData.ItemNum);
            // Reread after consuming so the count tweened by SetTxtProgress is the remainder.
            _curEvolveItem = MonoService<GameData>.Instance.CurrentAircraftData.GetAircraftInfor(EquipmentPage.TypeItemSelected == EquipmentType.Ship, EquipmentPage.OldIndexItemSelect).EvolveItemNum;
            StartCoroutine(UIManager.Instance.EquipmentPage.AircraftEvolvePopup.EvolvingPanel.DoEvolve());
            // The back button stays disabled until the evolving panel's Completed click turns it
            // on again.
            UIManager.Instance.EquipmentPage.SetActiveBtnBack(false);
        }
        else
        {
            UIManager.Instance.Announce.StartAnnounce($"Not enough {ShopCoinBuyType.Gem}", TypeReward.Gem, true);
        }
    }

    /// <summary>
    /// The evolving panel moves the row group under itself mid-animation and returns it to the
    /// popup on completion.
    /// </summary>
    public void SetEvolveInforGroupParent(Transform parent)
    {
        _evolveInforGroup.transform.SetParent(parent);
    }

    /// <summary>
    /// Tweens the label over 0.5 s to the stored count, with the needed number read fresh from step
    /// 0.
    /// </summary>
    public void SetTxtProgress()
    {
        AircraftDataShow itemInfo = (AircraftDataShow)UIManager.Instance.EquipmentPage.MainItemSelect;
        AircraftEvolveData nextData = itemInfo.GetEvolveData(0);
        _txtProgress.DOText($"{_curEvolveItem}/{nextData.ItemNum}", 0.5f);
    }
}
