/*
 * One row of the evolve info list, showing a new max level, a star icon or a typed icon. On enable
 * it fills itself from the selected aircraft. The panel's ShowEvolveInfor then calls CheckActive,
 * which may hide the row, or retype and redraw it. Star and icon sprites come from arrays on the
 * popup's info panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AircraftEvolveInforUI : MonoBehaviour
{
    #region Field
    [SerializeField] private EvolveInforType _evolveInforType;
    [SerializeField] private Text  _txtLvl;
    [SerializeField] private Image _icon;
    #endregion

    /// <summary>
    /// Editor helper that wires the text or icon reference by child path, so the inspector type
    /// must already be set.
    /// </summary>
    [ContextMenu("Init")]
    private void Init()
    {
        if(_evolveInforType == EvolveInforType.UpMaxLvl)
        {
            _txtLvl = transform.Find("Image/txtLvl").GetComponent<Text>();
        }
        else
        {
            _icon   = transform.Find("Icon").GetComponent<Image>();
        }
    }

    private void OnEnable()
    {
        SetItem();
    }

    private void SetItem()
    {
        AircraftDataShow itemInfo = (AircraftDataShow)UIManager.Instance.EquipmentPage.MainItemSelect;
        if(_evolveInforType == EvolveInforType.UpMaxLvl)
        {
            // The max level comes from evolve step 1, while the cost and the row list use step 0.
            AircraftEvolveData nextData = itemInfo.GetEvolveData(1);
            _txtLvl.text = nextData.MaxLvl.ToString();
        }
        else if(_evolveInforType == EvolveInforType.UpStar)
        {
            // NumberStarShow is treated as 1-based: 3 stars selects StarGroup[2].
            _icon.sprite = UIManager.Instance.EquipmentPage.AircraftEvolvePopup.EvolveInforPanel.StarGroup[itemInfo.NumberStarShow - 1];
            _icon.SetNativeSize();
        }
        switch (_evolveInforType)
        {
            case EvolveInforType.UpMaxLvl:
                _txtLvl.text  = itemInfo.GetEvolveData(1).MaxLvl.ToString();
                break;
            case EvolveInforType.UpStar:
                _icon.sprite = UIManager.Instance.EquipmentPage.AircraftEvolvePopup.EvolveInforPanel.StarGroup[itemInfo.NumberStarShow - 1];
                _icon.SetNativeSize();
                break;
            default:
                // Other types index InforIcon by the enum's integer value, so the array order must
                // follow the enum order.
                _icon.sprite = UIManager.Instance.EquipmentPage.AircraftEvolvePopup.EvolveInforPanel.InforIcon[(int)_evolveInforType];
                GameHelper.SetSizeFollowWidth(_icon, 180);
                break;
        }
    }

    /// <summary>
    /// Each call starts the row visible. A step with exactly two entries keeps only the max-level
    /// and star rows. Otherwise those two keep their content, and every other row takes the type of
    /// the first entry that is neither kind. The step must contain such an entry for the Type read
    /// to succeed.
    /// </summary>
    public void CheckActive()
    {
        AircraftDataShow item = (AircraftDataShow)UIManager.Instance.EquipmentPage.MainItemSelect;
        AircraftEvolveData nextData = item.GetEvolveData(0);
        gameObject.SetActive(true);
        if(nextData.EvolveInfor.Count == 2)
        {
            if (_evolveInforType != EvolveInforType.UpMaxLvl && _evolveInforType != EvolveInforType.UpStar)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            if (_evolveInforType == EvolveInforType.UpMaxLvl || _evolveInforType == EvolveInforType.UpStar) return;
            _evolveInforType = nextData.EvolveInfor.Find(infor => (infor.Type != EvolveInforType.UpMaxLvl && infor.Type != EvolveInforType.UpStar)).Type;
            // The icon follows the new type: the SetActive above drew the old one, or an earlier
            // show left it.
            SetItem();
        }
    }
}
