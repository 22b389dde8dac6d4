/*
 * A popup that redeems a single gift code taken from remote config. Typed text is stored when
 * editing ends and is checked when Enter is pressed. A match grants the configured rewards unless
 * the saver already holds that code, and a wrong entry shows increasingly advanced messages from
 * _lsNotifi. Reopening the popup resets the counter, the message and the input.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sydelio;

public class ProfileGiftCodePopup : MonoBehaviour
{
    [SerializeField]
    private InputField _inputGift;
    [SerializeField]
    private ButtonAnimation _btnEnter;
    [SerializeField]
    private ButtonAnimation _btnClose;
    [SerializeField]
    private Text _txtNotifi;
    [SerializeField]
    private string _code;
    [SerializeField]
    private List<string> _lsNotifi;
    [SerializeField]
    private int _wrongTime;

    [ContextMenu("Init")]
    private void Init()
    {
        _inputGift = transform.Find("BG/InputField").GetComponent<InputField>();
        _btnEnter = transform.Find("BG/btnEnter").GetComponent<ButtonAnimation>();
        _txtNotifi = transform.Find("BG/txtNotifi").GetComponent<Text>();
        _btnClose = transform.Find("BG/btnClose").GetComponent<ButtonAnimation>();
    }

    private void OnEnable()
    {
        // Starts at -1 so that the first wrong entry shows message 0.
        _wrongTime = -1;
        SetNotifi(string.Empty, Color.red);
        _inputGift.text = string.Empty;
    }

    private void Start()
    {
        _inputGift.onEndEdit.AddListener(EnterGiftCode);
        _btnEnter.onClick.AddListener(CheckGiftCode);
        _btnClose.onClick.AddListener(() => gameObject.SetActive(false));
    }

    private void EnterGiftCode(string code)
    {
        _code = code;
    }

    private void CheckGiftCode()
    {
        var gift = GameData.Instance.GiveAwaySaver;
        // The comparison uses the text stored at end-edit, not the field's current text.
        if (RemoteConfigExtra.Code.Equals(_code))
        {
            if (_code.Equals(gift.CurGiftCode))
            {
                SetNotifi("This code has already been redeemed", Color.red);
            }
            else
            {
                // Three space-separated lists are read in parallel by position, so GiftType "Gold
                // Gem", Number "100 5" and GiftExtendId "0 0" grant 100 Gold and 5 Gem, each with
                // id 0; type names are parsed ignoring case.
                var lsTypeGift = RemoteConfigExtra.GiftType.Split(' ');
                var lsNumber = RemoteConfigExtra.Number.Split(' ');
                var lsExtendId = RemoteConfigExtra.GiftExtendId.Split(' ');
                for (int i = 0; i < lsTypeGift.Length; i++)
                {
                    var rewardType = (AllRewardType)System.Enum.Parse(typeof(AllRewardType), lsTypeGift[i], true);
                    var id = int.Parse(lsExtendId[i]);
                    var number = int.Parse(lsNumber[i]);
                    GameData.Instance.PlayerInfo.GetAllRewardType(rewardType, id, number);
                }
                SetNotifi("Successful", Color.green);
                // The code is saved after granting, so entering it again falls into the
                // already-redeemed branch.
                gift.SetCurGiftCode(_code);
            }
        }
        else
        {
            _wrongTime++;
            // Clamps to the last message, so with three messages wrong entries show 0, 1, 2, 2,
            // and so on.
            if (_wrongTime >= _lsNotifi.Count)
            {
                _wrongTime = _lsNotifi.Count - 1;
            }
            SetNotifi(_lsNotifi[_wrongTime], Color.red);
        }
    }

    private void SetNotifi(string notifi, Color color)
    {
        _txtNotifi.text = notifi;
        _txtNotifi.color = color;
    }
}
