/*
 * Fills one announcement panel in one of two modes: a reward notice with title, description,
 * sprite and count, or a not-enough-currency warning whose shop button opens the coin shop. Each
 * mode first hides every element through RemoveAll, then turns on only the parts its arguments
 * fill in. Button presses go to the page held by UIManager.Instance.Announce, which decides
 * whether to close or show the next queued announcement.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class GetRewardAnnounce : MonoBehaviour
{
    public Text MainAnnounce;
    public Image MainObject;
    public GameObject BoundImage;
    public Text TextInformation;
    public Text Number;
    public ButtonAnimation ShopButton, ExitButton, BackButton;

    void Start ()
    {
        // This listener lasts only until NotEnoughCurrency first runs, because that call removes
        // every ShopButton listener.
        ShopButton.onClick.AddListener (UIManager.Instance.Announce.HideToNextToNewPage);
        BackButton.onClick.AddListener (OnBackBtnClick);
        ExitButton.onClick.AddListener (UIManager.Instance.Announce.HideToBackToPrePage);
    }

    private void OnBackBtnClick ()
    {
        // When the daily reward page is open, it is closed without its action before the
        // announcement goes back.
        if (UIManager.Instance.DailyRewardPage.gameObject.activeInHierarchy) UIManager.Instance.DailyRewardPage.HidePageNonAction ();
        UIManager.Instance.Announce.HideToBackToPrePage ();
    }

    public void StartAnnounce (string main = "", string description = "", Sprite mainObject = null, int number = 0)
    {
        RemoveAll ();
        MainObject.sprite = mainObject;
        GameHelper.SetSizeFollowWidth (MainObject, 180);
        BoundImage.gameObject.SetActive (mainObject != null);
        TextInformation.text = description;
        // An empty description hides the text, and an empty title hides the title in the same way.
        TextInformation.gameObject.SetActive (String.Compare (string.Empty, description, StringComparison.Ordinal) != 0);
        MainAnnounce.text = main;
        MainAnnounce.gameObject.SetActive (String.Compare (string.Empty, main, StringComparison.Ordinal) != 0);
        // A count of 0 hides the label; a count of 5 shows as "x5".
        Number.text = "x" + number;
        Number.gameObject.SetActive (number != 0);
        BackButton.gameObject.SetActive (true);
    }

    public void NotEnoughCurrency (string description, TypeReward typeLose, Action pageBaseBackClicked)
    {
        RemoveAll ();
        ExitButton.gameObject.SetActive (true);
        ShopButton.gameObject.SetActive (true);
        ShopButton.onClick.RemoveAllListeners ();
        // Listeners run in the order added: the caller's back action, then opening the shop, then
        // picking the tab for the missing currency. Any type other than Gem or Fuel selects the
        // coin tab.
        ShopButton.onClick.AddListener (pageBaseBackClicked.Invoke);
        ShopButton.onClick.AddListener (UIManager.Instance.CoinShopPage.ShowPage);
        ShopButton.onClick.AddListener (() => {
            switch (typeLose) {
                case TypeReward.Gem:
                    UIManager.Instance.CoinShopPage.GemTabClicked ();
                    break;
                case TypeReward.Fuel:
                    UIManager.Instance.CoinShopPage.FuleTabClicked ();
                    break;
                default:
                    UIManager.Instance.CoinShopPage.CoinTabClicked ();
                    break;
            }
        });
        
        // When in-app purchases are disabled, the caller's text is replaced by a fixed message.
        description = Sydelio.Common.Build.IsIapEnable == false ? "Not enough fund" : description;
        TextInformation.text = description;
        TextInformation.gameObject.SetActive (String.Compare (string.Empty, description, StringComparison.Ordinal) != 0);
    }

    private void RemoveAll ()
    {
        BackButton.gameObject.SetActive (false);
        ExitButton.gameObject.SetActive (false);
        MainAnnounce.gameObject.SetActive (false);
        BoundImage.SetActive (false);
        TextInformation.gameObject.SetActive (false);
        Number.gameObject.SetActive (false);
        ShopButton.gameObject.SetActive (false);
    }
}
