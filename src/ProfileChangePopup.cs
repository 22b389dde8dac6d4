/*
 * A popup that lists choices for the favourite ship, the avatar or favourite cards. Each opener
 * hides every pooled entry of its list, shows the popup with the matching content panel as the
 * scroll content, and then fills entries taken from GameConfig's ItemPool. CurType records which
 * kind of item is open and is read by tiles when they are clicked. SetDescript moves and fills the
 * shared description bubble that locked avatar tiles show while pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileChangePopup : MonoBehaviour
{
    [SerializeField]
    private Text _txtTitle;
    [SerializeField]
    private ScrollRect _itemList;
    [SerializeField]
    private RectTransform _shipAndAvatar;
    [SerializeField]
    private RectTransform _cards;
    [SerializeField]
    private ProfileChangeItem _sampleItem;
    [SerializeField]
    private List<ProfileChangeItem> _lsItem;
    [SerializeField]
    private ProfileCardForChoose _sampleCard;
    [SerializeField]
    private List<ProfileCardForChoose> _lsCard;
    [SerializeField]
    private GameObject _dontHaveCard;
    [SerializeField]
    private ButtonAnimation _btnBack;
    [SerializeField]
    private GameObject _descriptFrame;
    [HideInInspector]
    public ProfileChangeType CurType;
    public Sprite NormalFrame;
    public Sprite SelectedFrame;

    [ContextMenu("Init")]
    private void Init()
    {
        _lsItem.Clear();
        _lsCard.Clear();
        _txtTitle = transform.Find("Popup/Title").GetComponent<Text>();
        _itemList = transform.Find("Popup/ItemList").GetComponent<ScrollRect>();
        _shipAndAvatar = _itemList.transform.Find("ShipAndAvatar").GetComponent<RectTransform>();
        _cards = _itemList.transform.Find("Cards").GetComponent<RectTransform>();
        _sampleItem = _shipAndAvatar.transform.Find("Item").GetComponent<ProfileChangeItem>();
        _sampleCard = _cards.transform.Find("Card").GetComponent<ProfileCardForChoose>();
        _lsItem.Add(_sampleItem);
        _lsCard.Add(_sampleCard);
        _dontHaveCard = transform.Find("Popup/DontHaveCard").gameObject;
        _btnBack = transform.Find("Popup/btnBack").GetComponent<ButtonAnimation>();
        _descriptFrame = transform.Find("Popup/DescriptFrame").gameObject;
    }

    private void Start()
    {
        _btnBack.onClick.AddListener(() => gameObject.SetActive(false));
    }

    /// <summary>
    /// All pooled entries of the given list are hidden before the caller refills them, and the
    /// scroll rect is pointed at the panel being shown.
    /// </summary>
    private void SettingPopup<T>(List<T> lsObj, bool isActiveCard, bool isActiveItem, RectTransform content) where T : MonoBehaviour
    {
        lsObj.ForEach(obj => obj.gameObject.SetActive(false));
        gameObject.SetActive(true);
        _shipAndAvatar.gameObject.SetActive(isActiveItem);
        _cards.gameObject.SetActive(isActiveCard);
        _itemList.content = content;
    }

    /// <summary>
    /// Lists only ships with Level &gt;= 0, keyed by their index i, which is the id
    /// ChangeFavoriteShip later receives; the icon is picked by Rank - 1, so rank 1 uses Icons[0].
    /// </summary>
    private void OpenChangeShip()
    {
        var curShip = GameData.Instance.CurrentAircraftData.Ships;
        for (int i = 0; i < curShip.Count; i++)
        {
            if (curShip[i].Level >= 0)
            {
                var newItem = GameConfig.Instance.ItemPool(_sampleItem, _lsItem, _shipAndAvatar);
                newItem.SetItem(i, GameData.Instance.ShipsUpgradeData.Ships[i].Icons[curShip[i].Rank - 1], true);
                newItem.SetColor(Color.white);
                newItem.SetFrame(UIManager.Instance.ProfilePage.ChangePopup.NormalFrame);
                newItem.IsLock = false;
            }
        }
        _txtTitle.text = "CHOOSE YOUR FAVORITE AIRCRAFT";
    }

    /// <summary>
    /// An avatar is locked while its quest progress Number is below NumberNeeded, and the avatar
    /// matching the saved AvatarID gets the selected frame.
    /// </summary>
    private void OpenChangeAvatar()
    {
        var page = UIManager.Instance.ProfilePage.ChangePopup;
        var lsAvatar = GameData.Instance.AvatarData.AvatarInfor;
        for (int i = 0; i < lsAvatar.Count; i++)
        {
            var newItem = GameConfig.Instance.ItemPool(_sampleItem, _lsItem, _shipAndAvatar);
            newItem.SetItem(i, lsAvatar[i].AvatarIcon);
            // Pooled tiles may have been locked and greyed before, so both states are set here.
            if (QuestController.Instance.AllAvatarProgress[i].Number < lsAvatar[i].NumberNeeded)
            {
                newItem.SetColor(Color.grey);
                newItem.IsLock = true;
            }
            else
            {
                newItem.SetColor(Color.white);
                newItem.IsLock = false;
            }
            if (i == GameData.Instance.PlayerInfo.PlayerProfile.AvatarID)
            {
                newItem.SetFrame(page.SelectedFrame);
            }
            else
            {
                newItem.SetFrame(page.NormalFrame);
            }
        }
        _txtTitle.text = "CHOOSE YOUR AVATAR";
    }

    /// <summary>
    /// CurType is stored before filling because tiles read it when clicked; a type other than Ship
    /// or Avatar opens the item panel with no entries filled.
    /// </summary>
    public void OpenChangeItem(ProfileChangeType type)
    {
        CurType = type;
        SettingPopup(_lsItem, false, true, _shipAndAvatar);
        _dontHaveCard.SetActive(false);
        if (CurType == ProfileChangeType.Ship)
        {
            OpenChangeShip();
        }
        else if (CurType == ProfileChangeType.Avatar)
        {
            OpenChangeAvatar();
        }
    }

    /// <summary>
    /// Builds the same card list as ProfilePage.GetAllCard: the equipped card first when its Index
    /// is at least 0, then the inventory cards.
    /// </summary>
    public void OpenChangeCard()
    {
        _txtTitle.text = "CHOOSE YOUR FAVORITE CARDS";
        SettingPopup(_lsCard, true, false, _cards);
        var allCard = new List<PlayerCard>();
        if (GameData.Instance.PlayerInfo.Card.Index >= 0)
        {
            allCard.Add(GameData.Instance.PlayerInfo.Card);
        }
        allCard.AddRange(GameData.Instance.Inventory.Cards);

        // With no cards at all, the empty-state message replaces the list.
        if (allCard.Count == 0)
        {
            _dontHaveCard.SetActive(true);
        }
        else
        {
            _dontHaveCard.SetActive(false);
            for (int i = 0; i < allCard.Count; i++)
            {
                var itemCard = GameConfig.Instance.ItemPool(_sampleCard, _lsCard, _cards);
                itemCard.SetCard(allCard[i], i);
            }
        }
    }

    /// <summary>
    /// The bubble is placed one world unit above the tile and shows that avatar's description; when
    /// isActive is false it is only hidden.
    /// </summary>
    public void SetDescript(int id, bool isActive, Transform target)
    {
        if (isActive)
        {
            _descriptFrame.transform.position = target.position + new Vector3(0, 1);
            _descriptFrame.GetComponentInChildren<Text>().text = GameData.Instance.AvatarData.AvatarInfor[id].Description;
        }
        _descriptFrame.SetActive(isActive);
    }
}
