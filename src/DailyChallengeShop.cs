/*
 * Reward shop panel that builds one item per configured daily-challenge reward and plays the
 * earned-item animation. The existing sample item is reused for reward 0 and cloned under the
 * content for every further reward. The list is scrolled to the top after building, while
 * OpenFromShip scrolls it to the bottom.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeShop : MonoBehaviour
{
    [SerializeField] private DailyChallengeShopItem _sampleItem;
    [SerializeField] private Transform _content;
    [SerializeField] private ScrollRect _shopScroll;

    [SerializeField] private GameObject _earnedPanel;
    [SerializeField] private Image _earnedIcon;

    [Header("Can buy")]
    public Color CanBuyColor;
    public Sprite CanBuyIcon;
    [Header("Cant buy")]
    public Color CantBuyColor;
    public Sprite CantBuyIcon;
    [ContextMenu("Init")]
    private void Init()
    {
        _shopScroll = transform.GetComponent<ScrollRect>();
        _sampleItem = transform.Find("Viewport/Content/ShopItem").GetComponent<DailyChallengeShopItem>();
        _content = transform.Find("Viewport/Content").transform;

        _earnedPanel = transform.Find("EarnedPanel").gameObject;
        _earnedIcon = transform.Find("EarnedIcon").GetComponent<Image>();
    }

    private void Start()
    {
        CreateItem();
    }

    private void CreateItem()
    {
        // With 4 configured rewards, the sample item becomes reward 0 and three clones become
        // rewards 1 to 3; with no rewards the sample is left unset.
        for (int i = 0; i < MonoService<GameData>.Instance.DailyChallengeData.Rewards.Count; i++)
        {
            if (i == 0)
            {
                _sampleItem.SetItem(i);
            }
            else
            {
                var item = Instantiate(_sampleItem, _content);
                item.transform.localScale = Vector3.one;
                item.SetItem(i);
            }
        }

        _shopScroll.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// Copies the sprite, size and position of the bought item's icon onto a shared overlay icon.
    /// It grows the overlay to full scale over growTime, then flies it to the page's back button
    /// while shrinking it to zero over moveTime, and finally hides the overlay and panel. With the
    /// default times the sequence takes two seconds.
    /// </summary>
    public IEnumerator MoveEarnedIcon(Image earnedIcon, float moveTime = 1f, float growTime = 1f)
    {
        _earnedIcon.sprite = earnedIcon.sprite;
        _earnedIcon.rectTransform.sizeDelta = earnedIcon.rectTransform.sizeDelta;
        _earnedIcon.gameObject.SetActive(true);
        _earnedPanel.SetActive(true);
        _earnedIcon.transform.position = earnedIcon.transform.position;
        _earnedIcon.transform.DOScale(Vector3.one, growTime);
        yield return Yielders.Get(growTime);
        _earnedIcon.transform.DOMove(UIManager.Instance.DailyChallengePage.BtnBackTrans.position, moveTime);
        _earnedIcon.transform.DOScale(Vector3.zero, moveTime);
        yield return Yielders.Get(moveTime);
        _earnedPanel.SetActive(false);
        _earnedIcon.gameObject.SetActive(false);
    }

    public  void OpenFromShip()
    {
        // A normalized position of 0 is the bottom of a vertical ScrollRect, the opposite of the
        // top set after building.
        _shopScroll.verticalNormalizedPosition = 0;
    }
}
