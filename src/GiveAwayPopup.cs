/*
 * Page that hosts give-away content and one shared claim button. SetBtn moves that button under a
 * given parent, places it at an anchor and sets whether it shows. A click on it hides the page and
 * then runs the optional extra action. ShowCardGift opens the card-gift view only on one fixed
 * day, only if the Boxing Day give-away is not yet earned, and keeps the button hidden.
 * ShowNewYearPopup opens the new-year content.
 */
using Sydelio.Common;
using System;
using UnityEngine;

public class GiveAwayPopup : PageBase
{
    [SerializeField]
    private GameObject _cardGift;

    [SerializeField]
    private Transform _claimCardGiftPos;

    [SerializeField]
    private ButtonAnimation _btnClaim;

    public GiveAwayNYPopup NewYearPopup;

    [ContextMenu("Init")]
    private void Init()
    {
        _cardGift = transform.Find("BG/CardGift").gameObject;
        _claimCardGiftPos = _cardGift.transform.Find("btnClaim").transform;
        _btnClaim = transform.Find("BG/btnClaim").GetComponent<ButtonAnimation>();
        NewYearPopup = transform.Find("BG/NewYearPopup").GetComponent<GiveAwayNYPopup>();
    }

    private void Claim(Action onExtendClaim = null)
    {
        HideToBackToPrePage();
        if (onExtendClaim != null)
        {
            onExtendClaim();
        }
    }

    public void SetBtn(GameObject parent, Transform anchorPos, bool isActiveBtn, Action onExtendClaim = null)
    {
        // Drops runtime listeners, so only the latest claim action runs; persistent Inspector
        // listeners remain.
        _btnClaim.onClick.RemoveAllListeners();
        _btnClaim.onClick.AddListener(() => Claim(onExtendClaim));
        _btnClaim.transform.SetParent(parent.transform);
        // Reparented first, then moved to the anchor's world position.
        _btnClaim.transform.position = anchorPos.position;
        ActiveBtn(isActiveBtn);
    }

    public void ShowCardGift()
    {
        bool isEarnedCardGift = MonoService<GameData>.Instance.GiveAwaySaver.IsEarnedGiveAway(GiveAwayEvent.BoxingDay);
        // DateTime.Today has no time part, so the match holds for that whole day.
        DateTime day = DateTime.Today;
        DateTime cardGiftDate = new DateTime(2018, 12, 26);
        if (!isEarnedCardGift && day == cardGiftDate)
        {
            ShowPage();
            _cardGift.SetActive(true);
            SetBtn(_cardGift, _claimCardGiftPos, false);
        }

    }

    public void ShowNewYearPopup()
    {
        ShowPage();
        NewYearPopup.gameObject.SetActive(true);
    }

    public void ActiveBtn(bool isActive)
    {
        _btnClaim.gameObject.SetActive(isActive);
    }
}
