/*
 * Displays one favorite-card slot on the profile page. GetInfor scans the page's list of all cards
 * for the first card flagged as favorite for this slot's _id. It renders that card with SetCard,
 * or shows the back side when no card matches. Clicking opens the card change popup and stores
 * this slot's id in ChangedCardID on the page, where the chooser entries read it to know which
 * slot to replace.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;
using System;
using DG.Tweening;

public class ProfileCard : MonoBehaviour
{
    [SerializeField] protected int _id;
    [SerializeField] protected Image _imgIcon;
    [SerializeField] protected Image _imgFrame;
    [SerializeField] protected Text _txtName;
    [SerializeField] protected Text _txtEffect;
    [SerializeField] protected Text _txtLvl;
    [SerializeField] private GameObject _backSide;
    [SerializeField] protected ButtonAnimation _btnChange;

    public int Id
    {
        get { return _id; }
    }
    [ContextMenu("Init")]
    void Init() {
        _imgFrame = transform.Find("frame").GetComponent<Image>();
        _imgIcon = transform.Find("icon").GetComponent<Image>();
        _txtLvl = transform.Find("Level/Text").GetComponent<Text>();
        _txtEffect = transform.Find("txtEffect").GetComponent<Text>();
        _txtName = transform.Find("txtName").GetComponent<Text>();
        _backSide = transform.Find("BackSide").gameObject;
        _btnChange = transform.GetComponent<ButtonAnimation>();
    }

    void Start()
    {
        _btnChange.onClick.AddListener(OnChangeClick);
    }

    public virtual void SetCard(PlayerCard favoriteCard, int cardIndex = 0) {
        // Level is zero-based, so a stored level of 0 displays "1". Star is one-based and picks
        // the frame from BoundCards, so a one-star card uses the first frame. The player's numeral
        // is copied onto the info before GetShortInfo is read, so the effect text reflects this
        // card.
        CardInfo cardInfo = MonoService<GameData>.Instance.CardData.GetInfo(favoriteCard.Index, 0, true);
        _txtLvl.text = (favoriteCard.Level + 1).ToString();
        _imgIcon.sprite = cardInfo.Icon;
        _imgFrame.sprite = DataConfig.Instance.BoundCards[(int)cardInfo.Star - 1];
        _txtName.text = cardInfo.Name.ToString();
        cardInfo.Numeral = favoriteCard.Numeral;
        _txtEffect.text = cardInfo.GetShortInfo;
    }

    public void GetInfor() {
        bool isBinding = false;
        List<PlayerCard> ls = UIManager.Instance.ProfilePage.LsAllCard;
        for (int i = 0; i < ls.Count; i++)
        {
            // Only the first flagged card is shown; any later card flagged for the same slot is
            // ignored.
            if (ls[i].IsFavorite[_id]) {
                SetCard(ls[i], 0);
                isBinding = true;
                _backSide.SetActive(false);
                break;
            }
        }
        // The back side stays hidden only while a card is bound, so an empty slot shows it again
        // after a refresh.
        if (!isBinding)
        {
            _backSide.SetActive(true);
        }
    }

    /// <summary>
    /// Opening the popup and recording this slot's id happen together, so the entry chosen next
    /// replaces this slot.
    /// </summary>
    protected virtual void OnChangeClick() {
        UIManager.Instance.ProfilePage.ChangePopup.OpenChangeCard();
        UIManager.Instance.ProfilePage.ChangedCardID = _id;
    }
}
