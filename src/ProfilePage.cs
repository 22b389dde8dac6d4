/*
 * The profile screen, which holds the change popup, aircraft and player panels, card slots and
 * gift code popup. Back closes an open popup, one per press, before leaving the page. Awake builds
 * the full card list and wires the gift code button, and every enable refreshes the card slots.
 */
using Sydelio;
using System.Collections.Generic;
using UnityEngine;

public class ProfilePage : PageBase
{
    public ProfileChangePopup ChangePopup;
    public ProfileAircraftPanel AircraftPanel;
    public ProfilePlayerInforPanel PlayerPanel;
    public List<ProfileCard> LsCard;
    public List<PlayerCard> LsAllCard;
    public int ChangedCardID;
    public ProfileGiftCodePopup GiftCodePopup;
    [SerializeField]
    private ButtonAnimation _btnGiftCode;

    [ContextMenu("Init")]
    private void Init()
    {
        ChangePopup = transform.Find("ChangeProfilePopup").GetComponent<ProfileChangePopup>();
        AircraftPanel = transform.Find("AircraftPanel").GetComponent<ProfileAircraftPanel>();
        PlayerPanel = transform.Find("PlayerInforPanel").GetComponent<ProfilePlayerInforPanel>();
        _btnGiftCode = transform.Find("Bottom/BtnGiftCode").GetComponent<ButtonAnimation>();
        SetLsCard();
    }

    /// <summary>
    /// The change popup is closed first, then the gift code popup, and only with both closed does
    /// the page go back.
    /// </summary>
    public override void HideToBackToPrePage()
    {
        if (ChangePopup.gameObject.activeInHierarchy == true)
        {
            ChangePopup.gameObject.SetActive(false);
            return;
        }
        if (GiftCodePopup.gameObject.activeInHierarchy == true)
        {
            GiftCodePopup.gameObject.SetActive(false);
            return;
        }
        base.HideToBackToPrePage();
    }

    /// <summary>
    /// Collects the ProfileCard of each CardSet child in hierarchy order; it is called only from
    /// the editor Init.
    /// </summary>
    private void SetLsCard()
    {
        LsCard.Clear();
        var set = transform.Find("CardPanel/CardSet").transform;
        for (int i = 0; i < set.childCount; i++)
        {
            LsCard.Add(set.GetChild(i).GetComponent<ProfileCard>());
        }
    }

    public override void Awake()
    {
        base.Awake();
        GetAllCard();
        _btnGiftCode.onClick.AddListener(OnGiftCodeClick);
    }

    private void OnEnable()
    {
        GetLsCard();
    }

    private void GetLsCard()
    {
        for(int i = 0; i < LsCard.Count; i++)
        {
            LsCard[i].GetInfor();
        }
    }

    /// <summary>
    /// Creates a new list each call, with the equipped card first when its Index is at least 0,
    /// followed by the inventory cards.
    /// </summary>
    public void GetAllCard()
    {
        LsAllCard = new List<PlayerCard>();
        if (GameData.Instance.PlayerInfo.Card.Index >= 0)
        {
            LsAllCard.Add(GameData.Instance.PlayerInfo.Card);
        }
        LsAllCard.AddRange(GameData.Instance.Inventory.Cards);
    }

    private void OnGiftCodeClick()
    {
        GiftCodePopup.gameObject.SetActive(true);
    }
}
