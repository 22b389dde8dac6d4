/*
 * Ends a Halloween run. When the popup is enabled, it moves the run's collected items into the
 * saved inventory and shows each item's count and icon, logging one analytics event per item. It
 * then shows the round reached, records it on the player and resets the mode controller. The item
 * step must run before the wave step, because ResetAll clears the run state that both steps read.
 */
using Sydelio;
using Sydelio.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the count text and icon shown for one item type, serializable so lists of it are stored
/// with the scene.
/// </summary>
[System.Serializable]
public class Pumpkin
{
    public Text txtNum;
    public Image icon;
}

public class HalloweenEndgamePopup : MonoBehaviour
{
    /// <summary>
    /// Set to the number of HalloweenItemType values, and each loop index is cast back to that
    /// enum, so list index i is item type i.
    /// </summary>
    [SerializeField] int _itemNum;
    [SerializeField] Transform _pumpkinList;
    [SerializeField] List<Pumpkin> _lsPumpkin;
    [SerializeField] Text _txtWave;
    [SerializeField] ButtonAnimation _btnClaim;

    public UnityEngine.Events.UnityAction OnClaimClick;

    /// <summary>
    /// Editor reset hook that finds references by hierarchy path and rebuilds the list. PumpkinList
    /// needs one child per item type in enum order, each with txtNumber and icon children.
    /// </summary>
    private void Reset()
    {
        _lsPumpkin.Clear();
        _itemNum = (System.Enum.GetNames(typeof(HalloweenItemType)).Length);
        _pumpkinList = transform.Find("BG/PumpkinList").transform;
        _txtWave = transform.Find("BG/TxtSet/txtWave").GetComponent<Text>();

        GetPumpkin();
    }

    private void GetPumpkin()
    {
        for (int i = 0; i < _itemNum; i++)
        {
            _lsPumpkin.Add(new Pumpkin());
            var pumpkin = _pumpkinList.GetChild(i);
            _lsPumpkin[i].txtNum = pumpkin.Find("txtNumber").GetComponent<Text>();
            _lsPumpkin[i].icon = pumpkin.Find("icon").GetComponent<Image>();
        }
    }

    private void Start()
    {
        // The delegate value held at Start is what gets registered, so assigning OnClaimClick
        // after Start does not change the button.
        _btnClaim.onClick.AddListener(OnClaimClick);
    }

    private void OnEnable()
    {
        SetPumpkin();
        SetTxtWave();
    }

    private void SetPumpkin()
    {
        for (int i = 0; i < _itemNum; i++)
        {
            MonoService<GameData>.Instance.Inventory.AddHalloweenItem((HalloweenItemType)i, Singleton<HalloweenModeController>.Instance.halloweenItems[i]);
            _lsPumpkin[i].txtNum.text = Singleton<HalloweenModeController>.Instance.halloweenItems[i].ToString();
            _lsPumpkin[i].icon.sprite = MonoService<GameData>.Instance.HalloweenData.itemInfor[i].Icon;
            Events.ItemAction("halloween", MonoService<GameData>.Instance.HalloweenData.itemInfor[i].Name + "_pumkin", Events.Category.Item, Singleton<HalloweenModeController>.Instance.halloweenItems[i]);
        }
        // Cleared only after the loop has read every entry, so halloweenItems must hold a count
        // for each item type when the popup is enabled.
        Singleton<HalloweenModeController>.Instance.halloweenItems.Clear();
        MonoService<GameData>.Instance.Inventory.SaveData();
    }


    private void SetTxtWave()
    {
        _txtWave.text = string.Format("ROUND: {0}", Singleton<HalloweenModeController>.Instance.waves);
        MonoService<GameData>.Instance.PlayerInfo.FinishHalloween(Singleton<HalloweenModeController>.Instance.waves);
        // Avatar progress is reported with the stored best wave, only while that value is below
        // 10.
        if (MonoService<GameData>.Instance.PlayerInfo.halloweenBestWave < 10)
        {
            QuestController.Instance.AddAvatarProgress(AvatarMissionType.DefeatHalloweenBoss, MonoService<GameData>.Instance.PlayerInfo.halloweenBestWave, false);
        }
        Singleton<HalloweenModeController>.Instance.ResetAll();
    }
}
