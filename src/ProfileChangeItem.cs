/*
 * A selectable tile in the profile change popup that shows a ship or avatar icon inside a frame.
 * The popup fills it through SetItem, SetFrame and SetColor and sets IsLock. A click acts on the
 * popup's CurType: a ship tile always sets the favourite ship, while an avatar tile changes the
 * avatar only when it is unlocked and then refreshes the home and player panels. On locked tiles,
 * pressing shows the popup's description bubble above the tile, and releasing or clicking hides it
 * again.
 */
using Belmevia;
using Sydelio;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ProfileChangeItem : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler
{
    [SerializeField]
    private int _id;
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private Image _frame;
    [SerializeField]
    private RectTransform _iconRect;
    [SerializeField]
    private ButtonAnimation _btnChoose;
    [HideInInspector]
    public bool IsLock = false;

    [ContextMenu("Init")]
    private void Init()
    {
        _icon = transform.Find("Icon").GetComponent<Image>();
        _frame = transform.Find("Frame").GetComponent<Image>();
        _btnChoose = transform.GetComponent<ButtonAnimation>();
        _iconRect = _icon.GetComponent<RectTransform>();
    }

    private void Start()
    {
        _btnChoose.onClick.AddListener(OnChangeClick);
    }

    private void ChangeAnchor(Vector2 max, Vector2 min)
    {
        _iconRect.anchorMax = max;
        _iconRect.anchorMin = min;
    }

    private void ChangeOffSet(Vector2 max, Vector2 min)
    {
        _iconRect.offsetMax = max;
        _iconRect.offsetMin = min;
    }

    /// <summary>
    /// Tiles are pooled and reused, so both branches set the icon anchors again: resize mode
    /// centres them and sizes the icon to width 150, otherwise the icon stretches over the whole
    /// tile with zero offsets.
    /// </summary>
    public void SetItem(int id, Sprite icon, bool isResizeIcon = false)
    {
        _id = id;
        _icon.sprite = icon;
        if (isResizeIcon)
        {
            ChangeAnchor(Vector2.one * 0.5f, Vector2.one * 0.5f);
            GameHelper.SetSizeFollowWidth(_icon, 150);
        }
        else
        {
            ChangeAnchor(Vector2.one, Vector2.zero);
            ChangeOffSet(Vector2.zero, Vector2.zero);
        }
    }

    public void SetFrame(Sprite frame)
    {
        _frame.sprite = frame;
    }

    public void SetColor(Color color)
    {
        _icon.color = color;
    }

    private void OnChangeClick()
    {
        var type = UIManager.Instance.ProfilePage.ChangePopup.CurType;
        var profilePage = UIManager.Instance.ProfilePage;
        // The ship branch does not check IsLock; the popup lists only owned ships and marks them
        // unlocked.
        if (type == ProfileChangeType.Ship)
        {
            GameData.Instance.PlayerInfo.ChangeFavoriteShip(_id);
            profilePage.AircraftPanel.UpdateShipInfor();
            profilePage.ChangePopup.gameObject.SetActive(false);
        }
        else if (type == ProfileChangeType.Avatar && IsLock == false)
        {
            GameData.Instance.PlayerInfo.ChangeAvatar(_id);
            profilePage.ChangePopup.gameObject.SetActive(false);
            UIManager.Instance.HomePage.SetAvatar();
            UIManager.Instance.ProfilePage.PlayerPanel.SetAvatar();
        }
    }

    /// <summary>
    /// Press shows the description, and both OnPointerUp and OnPointerClick hide it, so it stays
    /// visible only while held.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (IsLock)
        {
            UIManager.Instance.ProfilePage.ChangePopup.SetDescript(_id, true, transform);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (IsLock)
        {
            UIManager.Instance.ProfilePage.ChangePopup.SetDescript(_id, false, transform);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (IsLock)
        {
            UIManager.Instance.ProfilePage.ChangePopup.SetDescript(_id, false, transform);
        }
    }
}
