/*
 * Fills the reward panel for a smashed pig. SetReward asks GiveAwaySaver for that pig's gift. A
 * card gift goes to GetCard; any other gift shows its icon, a count and, for skip gifts, the
 * endless wave. The panel stays hidden until ActiveReward, which the popup calls when the smash
 * animation completes.
 */
using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;
using System;

public class GiveAwayNYReward : MonoBehaviour
{
    [Header("Not card")]
    [SerializeField]
    private GameObject _notCard;

    [SerializeField]
    private Image _icon;

    [SerializeField]
    private Text _txtNumber;

    [SerializeField]
    private Text _txtInfor;

    [Header("Card")]
    [SerializeField]
    private EarnedCard _card;

    [ContextMenu("Init")]
    private void Init()
    {
        _notCard = transform.Find("NotCard").gameObject;
        _icon = _notCard.transform.Find("Icon").GetComponent<Image>();
        _txtNumber = _notCard.transform.Find("txtNum").GetComponent<Text>();
        _txtInfor = _icon.transform.Find("txtInfor").GetComponent<Text>();
        _card = transform.Find("Card").GetComponent<EarnedCard>();
    }

    private void GetCard()
    {
        _notCard.SetActive(false);
        _card.gameObject.SetActive(true);
        // The int overload of Random.Range excludes the upper bound, so this picks one of the card
        // types.
        int index = UnityEngine.Random.Range(0, System.Enum.GetValues(typeof(CardType)).Length);
        CardData cardData = MonoService<GameData>.Instance.CardData;
        // The card is saved as the new-year card, added to the inventory and saved at once, when
        // SetReward runs and before any claim click.
        PlayerCard playerCard = cardData.NewPlayerCard((CardType)index, StarType.Legend);
        CardInfo card = cardData.GetInfo(playerCard.Index, 0, true);
        _card.SetCard(card, StarType.Legend);
        MonoService<GameData>.Instance.GiveAwaySaver.SetNewYearCard(playerCard);
        MonoService<GameData>.Instance.Inventory.AddCard(playerCard);
        MonoService<GameData>.Instance.Inventory.SaveData();
    }

    public void ActiveReward()
    {
        gameObject.SetActive(true);
    }

    public void SetReward(int pigId)
    {
        NewYearGift gift = MonoService<GameData>.Instance.GiveAwaySaver.GetNewYearGift(pigId);
        if(gift.Type == AllRewardType.Card)
        {
            GetCard();
        } else
        {
            _card.gameObject.SetActive(false);
            _notCard.SetActive(true);
            _icon.sprite = gift.Icon;
            // Scales the icon to a width of 375.
            GameHelper.SetSizeFollowWidth(_icon, 375);
            // The wave shows for a skip gift only, also when the object was used for one before.
            _txtInfor.gameObject.SetActive(gift.Type == AllRewardType.SkipEndless);
            if (gift.Type == AllRewardType.SkipEndless)
            {
                _txtInfor.text = Sydelio.Common.MonoService<GameData>.Instance.EndlessData.SkipItems[gift.ExtendId].Wave.ToString();
            }
            // E.g. a Number of 50 shows "x50".
            _txtNumber.text = string.Format("x{0}", gift.Number);
        }
    }
}
