/*
 * Daily challenge page that hosts a reward shop panel and shows the player's extra-ticket count.
 * Going back first closes the shop if it is open and restores the shop button, so only a second
 * back leaves the page. When the page is opened through OpenFromShip, a flag makes leaving it
 * re-activate the equipment and home pages, and the flag is then cleared.
 */
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengePage : PageBase
{
    public Transform BtnBackTrans => _btnBack.transform;
    private bool _isFromShip;
    [SerializeField] private ButtonAnimation _btnOpenShop;
    [SerializeField] private Text _exTicketNum;

    public DailyChallengeShop Shop;

    /// <summary>
    /// Run from the component's context menu to fill the serialized references by child path; a
    /// renamed child makes Find return null and the chained GetComponent call throw.
    /// </summary>
    [ContextMenu("Init")]
    private void Init()
    {
        _btnOpenShop = transform.Find("Bottom/btnShop").GetComponent<ButtonAnimation>();
        Shop = transform.Find("Shop").GetComponent<DailyChallengeShop>();
        _exTicketNum = transform.Find("Bottom/CurExTicket/Text").GetComponent<Text>();
    }

    void Start()
    {
        _btnOpenShop.onClick.AddListener(OnShopClicked);
        SetCurTicket();
    }
    public override void HideToBackToPrePage()
    {
        if (Shop.gameObject.activeInHierarchy)
        {
            _btnOpenShop.gameObject.SetActive(true);
            Shop.gameObject.SetActive(false);
        }
        else
        {
            base.HideToBackToPrePage();
            if (_isFromShip)
            {
                UIManager.Instance.EquipmentPage.gameObject.SetActive(true);
                UIManager.Instance.HomePage.gameObject.SetActive(true);
                _isFromShip = false;
            }
        }
    }

    private void OnShopClicked()
    {
        Shop.gameObject.SetActive(true);
        _btnOpenShop.gameObject.SetActive(false);
    }
    public void SetCurTicket()
    {
        // Tweens the label text to the current ticket count over half a second, scrambling digits
        // during the change.
        _exTicketNum.DOText(
            MonoService<GameData>.Instance.Inventory.DailyChallengeExTicket.ToString(), 0.5f, false, ScrambleMode.Numerals);
    }
    public void OpenFromShip()
    {
        ShowPage();
        _isFromShip = true;
        Shop.OpenFromShip();
    }
}
