using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;
using System;

/// <summary>
/// Shows what a smashed pig gave: either a random legend card or an item with a count.
/// </summary>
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
        _card.gameObject.SetActive(true);
        // The int overload of Random.Range excludes the upper bound, so this picks any card type.
        int index = UnityEngine.Random.Range(0, Enum.GetValues(typeof(CardType)).Length);
        CardData cardData = MonoService<GameData>.Instance.CardData;
        PlayerCard pc = cardData.NewPlayerCard((CardType)index, StarType.Legend);
        CardInfo card = cardData.GetInfo(pc.Index, 0, true);
        _card.SetCard(card, StarType.Legend);
        // The card is saved to the giveaway record and to the inventory before the save, so it
        // survives a restart.
        MonoService<GameData>.Instance.GiveAwaySaver.SetNewYearCard(pc);
        MonoService<GameData>.Instance.Inventory.AddCard(pc);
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
            _notCard.SetActive(true);
            _icon.sprite = gift.Icon;
            GameHelper.SetSizeFollowWidth(_icon, 375);
            if (gift.Type == AllRewardType.SkipEndless)
            {
                // This is never turned off again, so it stays visible if the object is reused for
                // another gift.
                _txtInfor.gameObject.SetActive(true);
                _txtInfor.text = Sydelio.Common.MonoService<GameData>.Instance.EndlessData.SkipItems[gift.ExtendId].Wave.ToString();
            }
            _txtNumber.text = string.Format("x{0}", gift.Number);
        }
    }
}
