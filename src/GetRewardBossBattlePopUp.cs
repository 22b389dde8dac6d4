/*
 * Shows a boss-battle gift popup with a box sprite chosen by gift kind and the gift count.
 * Pressing claim grants the gift, replaces the saved record, hides the popup and then runs the
 * caller's result callback, in that order.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetRewardBossBattlePopUp : MonoBehaviour
{
    [SerializeField]
    private Image _imgGift;
    [SerializeField]
    private Text _txtGitCount;
    [SerializeField]
    private Button _btnClaim;

    /// <summary>
    /// Each call replaces the claim listener, so a claim grants only the gift last shown.
    /// </summary>
    public void ShowBossBattleAnnounce(GiftWonModeInfo giftWonModeInfo, UnityEngine.Events.UnityAction showPopupResult)
    {
        base.gameObject.SetActive(true);
        ShowRewardBossBattlePopup(giftWonModeInfo, showPopupResult);
    }

    private void ShowRewardBossBattlePopup(GiftWonModeInfo giftWonModeInfo, UnityEngine.Events.UnityAction showPopupResult)
    {
        base.gameObject.SetActive(true);
        _btnClaim.onClick.RemoveAllListeners();
        _btnClaim.onClick.AddListener(() =>
        {
            RecievedGift(giftWonModeInfo);
            gameObject.SetActive(false);
            showPopupResult();
        });
        var type = giftWonModeInfo.kindOfGift;
        var count = giftWonModeInfo.giftCount;
        // Kinds 1, 2 and 3 map to the bad, normal and good box sprites; any other kind keeps
        // whatever sprite was shown before.
        if (type == 1) _imgGift.sprite = DataConfig.Instance.BadBoxSprite;
        else if (type == 2) _imgGift.sprite = DataConfig.Instance.NormalBoxSprite;
        else if (type == 3) _imgGift.sprite = DataConfig.Instance.GoodBoxSprite;
        _txtGitCount.text = count.ToString();
    }

    private void RecievedGift(GiftWonModeInfo giftWonModeInfo)
    {
        // The gift is granted before the saved record is replaced, so the record is overwritten
        // only after the grant call returns.
        BossBattleController.ReceiveGiftWinMode(giftWonModeInfo.kindOfGift, giftWonModeInfo.giftCount);

        // Writes under the same key that PopupAnnounce.ShowRewardBossBattlePopUp reads before
        // deciding to show the popup.
        PlayerPrefs.SetString("IsWonMode", JsonUtility.ToJson(new GiftWonModeInfo(false, 0, 0)));
    }
}
