/*
 * Drives one treasure slot: it shows how many boxes of its id the inventory holds, greys the icon
 * when none are left, and on click pushes its id into the treasure page's selection, reward, icon
 * and price views. The slot with id 0 also hooks into the page's shared countdown for the free
 * box, showing the time left on each tick and granting one Bad box when the countdown completes.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using UnityEngine.Events;

public class TreasureCell : MonoBehaviour
{
    [SerializeField]
    private int _id;

    [SerializeField]
    private bool _isSelect;

    [SerializeField]
    private ButtonAnimation _btnTreasure;
    [SerializeField]
    private Text _txtTime;
    [SerializeField]
    private Text _txtNum;
    [SerializeField]
    private _2dxFX_GrayScale _grayScale;

    public Spine.Unity.SkeletonDataAsset SData;
    /// <summary>
    /// The child names must match these strings, or Find returns null and GetComponent throws.
    /// </summary>
    private void Reset()
    {
        _btnTreasure = transform.Find("btnTreasure").GetComponent<ButtonAnimation>();
        _txtTime = transform.Find("txtTime").GetComponent<Text>();
        _txtNum = transform.Find("txtNumber").GetComponent<Text>();
        _grayScale = transform.Find("Icon").GetComponent<_2dxFX_GrayScale>();
    }

    void Start()
    {
        _btnTreasure.onClick.AddListener(Selected);
        CheckFreeBox();
    }

    void OnEnable()
    {
        // Rereads the count on every enable, so changes made while the slot was hidden still show.
        ShowNumber(MonoService<GameData>.Instance.Inventory.Treasures[_id].num);
    }

    void CheckFreeBox()
    {
        LocalCountDown countDownBox = UIManager.Instance.TreasurePage.CountDownBox;
        // Only slot 0 subscribes, and only once, since Start runs once per component.
        if (_id == 0)
        {
            countDownBox.OnTick += () =>
            {
                _txtTime.text = countDownBox.GetTime();
            };
            if (MonoService<GameData>.Instance.Inventory.firstTimeOpenBox == 0 || UIManager.Instance.TreasurePage.IsOpenedFree == 0)
            {
                _txtTime.text = "Free";
            }

            countDownBox.OnComplete += () =>
            {
                UIManager.Instance.TreasurePage.AddBox(TreasureType.Bad, 1);
                UIManager.Instance.TreasurePage.GetFreeBox(_txtTime);
            };
            // Covers a countdown that is already done at Start, once the free box has been opened
            // before; it grants the same box as OnComplete.
            if (countDownBox.Done == true && UIManager.Instance.TreasurePage.IsOpenedFree == 1 && MonoService<GameData>.Instance.Inventory.firstTimeOpenBox == 1)
            {
                UIManager.Instance.TreasurePage.AddBox(TreasureType.Bad, 1);
                UIManager.Instance.TreasurePage.GetFreeBox(_txtTime);
            }
        }
    }

    void Selected()
    {
        // The cast treats _id as a TreasureType value, so slot ids must line up with the enum.
        UIManager.Instance.TreasurePage.selectedType = (TreasureType)_id;
        UIManager.Instance.TreasurePage.CheckOpen((TreasureType)_id);
        UIManager.Instance.TreasurePage.showRewards.GetReward(_id);
        UIManager.Instance.TreasurePage.SetSelectedFrame(transform);
        UIManager.Instance.TreasurePage.ChangeIcon(_id);
        UIManager.Instance.TreasurePage.GetPrice((TreasureType)_id);
        UIManager.Instance.TreasurePage.ChangeBoxName();
        _isSelect = true;
    }

    public void ShowNumber(int count)
    {
        _txtNum.DOText(count.ToString(), 0.5f, false, ScrambleMode.Numerals);
        // A count of 0 gives amount 1 (fully grey); a count of 3 gives 0 (full colour).
        _grayScale._EffectAmount = (count > 0) ? 0 : 1;
    }

    #region GETTER AND SETTER

    public Text txtTime
    {
        get
        {
            return _txtTime;
        }

        set
        {
            _txtTime = value;
        }
    }

    #endregion
}
