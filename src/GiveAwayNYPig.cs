/*
 * One pig slot in the new-year give-away grid. SetPig reads saved state. A non-negative
 * NewYearGiftPosId entry shows a gift icon sized to height 150 and locks the button; an entry of 3
 * takes the icon from the saved new-year card instead. A negative entry shows the pig sized to
 * width 180 and leaves it clickable. A click that passes the claim and day checks hands the id to
 * the popup's SmashPig and redraws the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiveAwayNYPig : MonoBehaviour
{
    [SerializeField]
    private int _id;

    [SerializeField]
    private Image _icon;

    [SerializeField]
    private Text _txtInfor;

    [SerializeField]
    private ButtonAnimation _btnSmash;

    /// <summary>
    /// Runs from the Inspector context menu and fills the references from the children named "Icon"
    /// and "txtWave".
    /// </summary>
    [ContextMenu("Init")]
    void Init()
    {
        _btnSmash = transform.GetComponent<ButtonAnimation>();
        _icon = transform.Find("Icon").GetComponent<Image>();
        _txtInfor = _icon.transform.Find("txtWave").GetComponent<Text>();
    }

    void Start()
    {
        _btnSmash.onClick.AddListener(OnSmashClick);
    }

    public void SetPig(int id)
    {
        GiveAwaySaver giveAwaySaver = Sydelio.Common.MonoService<GameData>.Instance.GiveAwaySaver;
        NewYearData newYearData = Sydelio.Common.MonoService<GameData>.Instance.NewYearData;

        _id = id;
        if (giveAwaySaver.NewYearGiftPosId[_id] >= 0)
        {
            _icon.sprite = giveAwaySaver.NewYearGiftPosId[_id] == 3 ?
                Sydelio.Common.MonoService<GameData>.Instance.CardData.GetInfo(giveAwaySaver.NewYearCard.Index, 0, true).Icon : newYearData.Gifts[giveAwaySaver.NewYearGiftPosId[_id]].Icon;
            GameHelper.SetSizeFollowHeight(_icon, 150);
            _btnSmash.interactable = false;
            // Shows the endless wave number of the skip item picked by the gift's ExtendId.
            if (newYearData.Gifts[giveAwaySaver.NewYearGiftPosId[_id]].Type == AllRewardType.SkipEndless)
            {
                _txtInfor.gameObject.SetActive(true);
                _txtInfor.text = Sydelio.Common.MonoService<GameData>.Instance.EndlessData.SkipItems[newYearData.Gifts[giveAwaySaver.NewYearGiftPosId[_id]].ExtendId].Wave.ToString();
            } else
            {
                _txtInfor.gameObject.SetActive(false);
            }
            
        }
        else
        {
            _icon.sprite = UIManager.Instance.GiveAwayPopup.NewYearPopup.PigIcon;
            GameHelper.SetSizeFollowWidth(_icon, 180);
            _btnSmash.interactable = true;
            _txtInfor.gameObject.SetActive(false);
        }
    }

    private void OnSmashClick()
    {
        GiveAwaySaver giveAwaySaver = Sydelio.Common.MonoService<GameData>.Instance.GiveAwaySaver;
        NewYearData newYearData = Sydelio.Common.MonoService<GameData>.Instance.NewYearData;

        // Allowed only while this slot is unclaimed and the daily reward day differs from the
        // saved NewYearCurDay.
        if (!giveAwaySaver.NewYearGiftClaim[_id] &&
            Sydelio.Common.MonoService<GameData>.Instance.DailyRewardInfor.CurDay != Sydelio.Common.MonoService<GameData>.Instance.GiveAwaySaver.NewYearCurDay)
        {
            UIManager.Instance.GiveAwayPopup.NewYearPopup.SmashPig(_id);
            // Redraws from saved data right after the smash; the next line locks the button
            // whatever SetPig set.
            SetPig(_id);
            _btnSmash.interactable = false;
        }


    }

}
