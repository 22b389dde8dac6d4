using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reward slot of an opened chest (or a New Year pig's card): a card with its frame and
/// level, or a currency. The back side covers it until the reveal.
/// </summary>
public class EarnedCard : MonoBehaviour
{
    public GameObject backSide;
    public Image frame;
    public Image icon;
    public Text level;
    public Text txtName;
    public Text txtEffect;
    public TreasureReward currency;

    public void SetCard(CardInfo card, StarType star)
    {
        txtName.text = card.NameShow;
        txtEffect.text = card.GetShortInfo;
        icon.sprite = card.Icon;
        frame.sprite = DataConfig.Instance.BoundCards[(int)star - 1];
        level.gameObject.SetActive(true);
        level.text = "Lv." + (card.Level + 1);
        backSide.SetActive(false);
    }
}
