/*
 * Shows announcements one at a time through its reward panel and queues the rest. An announcement
 * that arrives while the panel is active is appended to the cache unless isWait is false. When the
 * page is told to close, forward or back, the oldest cached entry is shown instead. The page
 * really closes only once the cache is empty. It also shows a pending boss-battle gift read from
 * PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupAnnounce : PageBase
{
    public GetRewardAnnounce RewardAnnounce;
    [SerializeField] private List<AnnounceData> _cacheAnnounce;

    [Header("Customize")]
    [Space(20)]
    [SerializeField]
    private GetRewardBossBattlePopUp _getRewardBossBattlePopUp;

    public List<AnnounceData> CacheAnnounce
    {
        // A null backing list yields a fresh empty list on each read, and that list is not stored
        // back.
        get { return _cacheAnnounce ?? new List<AnnounceData>(); }
        set { _cacheAnnounce = value; }
    }

    void Start()
    {
    }

    public void ShowRewardBossBattlePopUp()
    {
        RewardAnnounce.gameObject.SetActive(false);
        var giftWonModeInfo = JsonUtility.FromJson<GiftWonModeInfo>(PlayerPrefs.GetString("IsWonMode"));
        // A record that is missing or not won hides this page and shows nothing.
        if (giftWonModeInfo == null || !giftWonModeInfo.isWon)
        {
            gameObject.SetActive(false);
            return;
        }

        ShowPage();
        _getRewardBossBattlePopUp.ShowBossBattleAnnounce(giftWonModeInfo,
            HideToBackToPrePage);
    }

    public void StartAnnounce(string main = "", string description = "", Sprite mainObject = null, int number = 0,
        bool isWait = true)
    {
        // Queues only when the panel is already showing and isWait is true; entries replayed from
        // the cache pass false so they display at once.
        if (RewardAnnounce.gameObject.activeInHierarchy && isWait)
            CacheAnnounce.Add(new AnnounceData
                {Main = main, Description = description, Sprite = mainObject, Number = number});
        else
        {
            RewardAnnounce.StartAnnounce(main, description, mainObject, number);
            RewardAnnounce.gameObject.SetActive(true);
            ShowPage();
        }
    }

    public void StartAnnounce(string description, TypeReward typeLose, bool isWait = true)
    {
        if (RewardAnnounce.gameObject.activeInHierarchy && isWait)
            CacheAnnounce.Add(new AnnounceData
            {
                Description = description,
                TypeLose = typeLose
            });
        else
        {
            // This page's back handler is passed in, so the shop button first drains the queue or
            // closes the page before opening the shop.
            RewardAnnounce.NotEnoughCurrency(description, typeLose, HideToBackToPrePage);
            RewardAnnounce.gameObject.SetActive(true);
            ShowPage();
        }
    }

    public override void HideToNextToNewPage()
    {
        if (CacheAnnounce.Count == 0)
        {
            base.HideToNextToNewPage();
        }
        else
        {
            // The oldest entry is shown before it is removed; with two queued, one remains after
            // this call and the page stays open.
            StartAnnounce(CacheAnnounce[0]);

            CacheAnnounce.RemoveAt(0);
        }
    }

    /// <summary>
    /// Back navigation drains the queue the same way as forward navigation.
    /// </summary>
    public override void HideToBackToPrePage()
    {
        if (CacheAnnounce.Count == 0)
        {
            base.HideToBackToPrePage();
        }
        else
        {
            StartAnnounce(CacheAnnounce[0]);

            CacheAnnounce.RemoveAt(0);
        }
    }

    private void StartAnnounce(AnnounceData announceData)
    {
        // Entries with a sprite, a number or a title replay as rewards; a "not enough" entry (queued
        // with no title) replays as a currency warning.
        if (announceData.Sprite != null || announceData.Number != 0 || !string.IsNullOrEmpty(announceData.Main))
            StartAnnounce(announceData.Main, announceData.Description, announceData.Sprite, announceData.Number,
                false);
        else
            StartAnnounce(announceData.Description, announceData.TypeLose, false);
    }

    void RemoveAll()
    {
        RewardAnnounce.gameObject.SetActive(false);
    }
}
