/*
 * The player panel on the profile page, showing the avatar, endless rank, name and VIP state. Each
 * enable reloads the rank and name, and an empty name is replaced by a generated "Pilot#NNNN" that
 * is saved. Name edits pass through Rename before saving, the avatar button opens the avatar
 * popup, and the VIP button leaves the page and opens the VIP purchase popup.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ProfilePlayerInforPanel : MonoBehaviour
{
    [SerializeField]
    private ButtonAnimation _btnAvatar;
    [SerializeField]
    private ButtonAnimation _btnLogin;
    [SerializeField]
    private ButtonAnimation _btnVip;
    [SerializeField]
    private Image _rankIcon;
    [SerializeField]
    private InputField _nameField;
    [SerializeField]
    private Text _txtRank;
    [SerializeField]
    private _2dxFX_GrayScale _vipIcon;

    [ContextMenu("Init")]
    private void Init()
    {
        _btnAvatar = transform.Find("Avatar").GetComponent<ButtonAnimation>();
        _btnLogin = _btnAvatar.transform.Find("btnLogin").GetComponent<ButtonAnimation>();
        _rankIcon = _btnAvatar.transform.Find("RankIcon").GetComponent<Image>();
        _nameField = transform.Find("TxtSet/ID/NameField").GetComponent<InputField>();
        _txtRank = transform.Find("TxtSet/txtRank").GetComponent<Text>();
        _vipIcon = transform.Find("VipIcon").GetComponent<_2dxFX_GrayScale>();
        _btnVip = _vipIcon.GetComponent<ButtonAnimation>();
    }

    private void OnEnable()
    {
        GetInfor();
    }

    private void Start()
    {
        _nameField.onEndEdit.AddListener(Rename);
        _btnAvatar.onClick.AddListener(OnChangeClick);
        _btnVip.onClick.AddListener(OnVipClick);
        SetAvatar();
        SetVipIcon();
    }

    /// <summary>
    /// Picks 1 to 9999, because Random.Range excludes the integer maximum, and zero-pads to four
    /// digits: 7 becomes "Pilot#0007" and 42 becomes "Pilot#0042".
    /// </summary>
    private string GetRandomName()
    {
        var pilotNumber = Random.Range(1, 10000);
        var txtNumber = string.Empty;
        if (pilotNumber < 10)
        {
            txtNumber = string.Format("000{0}", pilotNumber);
        }
        else if (pilotNumber < 100)
        {
            txtNumber = string.Format("00{0}", pilotNumber);
        }
        else if (pilotNumber < 1000)
        {
            txtNumber = string.Format("0{0}", pilotNumber);
        }
        else
        {
            txtNumber = pilotNumber.ToString();
        }
        return string.Format("Pilot#{0}", txtNumber);
    }

    private void GetInfor()
    {
        var eInfor = GameData.Instance.PlayerInfo.PLayerEndlessInfor;
        // Rank data is looked up by the player's current endless rank index.
        var eRankInfor = GameData.Instance.EndlessData.RankInfor[eInfor.CurRank];
        var player = GameData.Instance.PlayerInfo.PlayerProfile;
        _txtRank.text = string.Format("Rank: {0}", eRankInfor.Title.ToString());
        _rankIcon.sprite = eRankInfor.RankIcon;
        GameHelper.SetSizeFollowHeight(_rankIcon, 84);
        // The grayscale amount is 0 for VIP players, so the icon is shown in colour, and 1
        // otherwise.
        _vipIcon._EffectAmount = player.IsVip ? 0 : 1;
        if (string.IsNullOrEmpty(player.Name))
        {
            var newName = GetRandomName();
            GameData.Instance.PlayerInfo.ChangeName(newName);
            _nameField.text = newName;
        }
        else
        {
            _nameField.text = player.Name;
        }
    }

    /// <summary>
    /// An empty or blank entry restores the old name without saving; otherwise the first letter is
    /// upper-cased and all spaces removed, so "ace pilot" (or " ace pilot") is saved as "Acepilot".
    /// </summary>
    private void Rename(string newName)
    {
        var oldName = GameData.Instance.PlayerInfo.PlayerProfile.Name;
        // A non-blank entry has at least one non-space character, so after TrimStart the call to
        // First() always finds one.
        if (string.IsNullOrWhiteSpace(newName))
        {
            newName = oldName;
        }
        else
        {
            newName = newName.TrimStart();
            var firstChar = newName.First();
            newName = firstChar.ToString().ToUpper() + newName.Substring(1);
            if (newName.Contains(" "))
            {
                newName = newName.Replace(" ", string.Empty);
            }
            GameData.Instance.PlayerInfo.ChangeName(newName);
        }
        // The field is rewritten in both branches so that it shows the name actually kept.
        _nameField.text = newName;
    }

    private void OnChangeClick()
    {
        UIManager.Instance.ProfilePage.ChangePopup.OpenChangeItem(ProfileChangeType.Avatar);
    }

    /// <summary>
    /// Public so that an avatar tile can refresh this panel after changing the avatar.
    /// </summary>
    public void SetAvatar()
    {
        _btnAvatar.GetComponent<Image>().sprite = GameData.Instance.AvatarData.AvatarInfor[GameData.Instance.PlayerInfo.PlayerProfile.AvatarID].AvatarIcon;
    }

    private void SetVipIcon()
    {
        _vipIcon._EffectAmount = GameData.Instance.PlayerInfo.PlayerProfile.IsVip ? 0 : 1;
    }

    private void OnVipClick()
    {
        // The profile page is dismissed before the VIP purchase popup is shown on the home page.
        UIManager.Instance.ProfilePage.HideToBackToPrePage();
        UIManager.Instance.HomePage.VipPopup.ShowBuyPopup();
    }
}
