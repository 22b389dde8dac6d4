/*
 * Fills a buy popup for a start-game item and handles each purchase. PopupBuyItem picks the icon
 * and name, switching bomb wording to missile when the current card is Missiles. It then hands one
 * price pack to each BuyItemStartGameUI row and hides the rest. A row's buy button spends gold,
 * logs purchase and currency events, adds the items and runs the callback back to the main view.
 */
using Sydelio.Common;
using System;
using UnityEngine;
using UnityEngine.UI;
public class BuyItemStartGameUI : MonoBehaviour
{
    public Image Icon;
    public ButtonAnimation ButtonBuy;
    public Text Description, SubDescription, NumberPlus, Cost;

    public void SetData(Sprite icon, ItemPackInfo info, int indexItem, string itemName, Action backToMain, bool isMissile = false)
    {
        Icon.sprite = icon;
        Icon.SetNativeSize();
        Icon.transform.localScale = Vector2.one * 1.5f;

        // Missile wording swaps both capitalised and lower-case "bomb".
        Description.text = !isMissile ? info.Description : info.Description.Replace("Bomb", "Missile").Replace("bomb", "missile");
        SubDescription.text = !isMissile ? info.SubDescription : info.SubDescription.Replace("Bomb", "Missile").Replace("bomb", "missile");

        NumberPlus.text = $"x{info.NumberItem}";
        Cost.text = info.Cost.ToString();
        // Clearing first keeps a reused row from charging once for each earlier SetData call.
        ButtonBuy.onClick.RemoveAllListeners();
        ButtonBuy.onClick.AddListener(() =>
        {
            // Items, events and the callback follow only when UseGold reports that the gold was
            // spent.
            bool result = MonoService<GameData>.Instance.PlayerInfo.UseGold(info.Cost);
            if (result)
            {
                Events.BuyItem(itemName, Events.Category.Item, info.NumberItem);
                Events.CurrencyFlow(itemName, -info.Cost, Events.Currency.Coin);
                MonoService<GameData>.Instance.PlayerInfo.AddItem(indexItem, info.NumberItem);
                UIManager.Instance.Announce.StartAnnounce("BUY SUCCESS", "Buy success", icon, 0, true);
                backToMain.Invoke();
            }
            else
            {
                UIManager.Instance.Announce.StartAnnounce("Not enough money", TypeReward.Coin, false);
            }
        });
    }
}

public class PopupBuyItem : MonoBehaviour
{
    public BuyItemStartGameUI[] BuyItems;
    public Image Main;
    public Text Description, MainName;
    [SerializeField] private ButtonAnimation _btnExit;


    private void Start()
    {
        _btnExit.onClick.AddListener(OnBtnExitClick);
    }

    public void OnBtnExitClick()
    {
        gameObject.SetActive(false);
        UIManager.Instance.StartPage.ItemPage.gameObject.SetActive(true);
    }


    public void LoadDataBuy(StartItemInfo data, int index, Action backAction)
    {
        Sprite icon;
        // Only index 3 can switch to the missile icon and wording, and only when the current card
        // exists and is Missiles.
        bool isMissile = index == 3;
        bool isReplaceText = false;
        if (isMissile)
        {
            var currentBomb = MonoService<GameData>.Instance.GetInformationCard();
            isReplaceText = currentBomb != null && currentBomb.Name == CardType.Missiles;
            icon = isReplaceText ? currentBomb.IconInGame : data.Icon;
        }
        else
        {
            icon = data.Icon;
        }

        MainName.text = !isReplaceText ? data.Name : data.Name.Replace("Bomb", "Missile").Replace("bomb", "missile");
        Main.sprite = icon;
        Main.SetNativeSize();
        Main.transform.localScale = Vector2.one * 1.4f;
        Description.text = data.Description;

        // One row per price pack; with 3 rows and 2 packs, the third row is hidden.
        for (int i = 0; i < BuyItems.Length; i++)
        {
            if (i < data.Cost.Count)
            {
                BuyItems[i].SetData(icon, data.Cost[i], index, MainName.text, backAction, isReplaceText);
                BuyItems[i].gameObject.SetActive(true);
            }
            else
            {
                BuyItems[i].gameObject.SetActive(false);
            }
        }
    }
}
