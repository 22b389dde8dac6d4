/*
 * Drives the Halloween exchange screen. It shows the saved count of each item type, lets other
 * code animate a count after it changes, plays a fly-out animation for an earned reward icon, and
 * scrolls the reward list to its bottom. The editor reset creates fifteen reward entries and
 * numbers them by position. Leaving the page asks HalloweenPage to refresh its exchange badge,
 * since exchanges may have changed which rewards can be afforded.
 */
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HalloweenExchangePage : PageBase
{
    /// <summary>
    /// Also read through rewardNum by HalloweenPage, which walks this many rewardInfor entries.
    /// </summary>
    private const int REWARD_NUMBER = 15;

    [SerializeField] int _itemNum;
    [SerializeField] HalloweenReward _reward;
    [SerializeField] Transform _rewardList;
    [SerializeField] Transform _pumpkinList;
    [SerializeField] GameObject _earnedPanel;
    [SerializeField] Image _earnedIcon;
    [SerializeField] ScrollRect _rewardPanel;
    [SerializeField] List<Pumpkin> _lsPumpkin;
    public Sprite imgCanClaim;
    public Sprite imgCantClaim;

    public int rewardNum { get { return REWARD_NUMBER; } }
    public Image EarnedIcon { get { return _earnedIcon; } set { _earnedIcon = value; } }
    public Color canClaim;
    public Color canNotClaim;

    private void Reset()
    {
        _itemNum = (System.Enum.GetNames(typeof(HalloweenItemType)).Length);
        _reward = Resources.Load<HalloweenReward>("Prefabs/UI/Halloween/Reward");
        _rewardList = transform.Find("RewardPanel/Viewport/RewardList").transform;
        _pumpkinList = transform.Find("PumpkinPanel/PumpkinList").transform;
        _earnedPanel = transform.Find("EarnedPanel").gameObject;
        _earnedIcon = _earnedPanel.transform.Find("EarnedIcon").GetComponent<Image>();
        _rewardPanel = transform.Find("RewardPanel").GetComponent<ScrollRect>();

        CreateReward();
        GetPumpkin();
    }

    private void CreateReward()
    {
        for (int i = 0; i < REWARD_NUMBER; i++)
        {
            // Each instance gets its list position, 0 to 14, as id, and its scale is reset to one
            // after parenting.
            var reward = Instantiate(_reward, _rewardList);
            reward.id = i;
            reward.transform.localScale = Vector3.one;
        }
    }

    private void GetPumpkin()
    {
        for (int i = 0; i < _itemNum; i++)
        {
            _lsPumpkin.Add(new Pumpkin());
            var pumpkin = _pumpkinList.GetChild(i);
            _lsPumpkin[i].txtNum = pumpkin.Find("txtNumber").GetComponent<Text>();
            _lsPumpkin[i].icon = pumpkin.Find("icon").GetComponent<Image>();
        }
    }

    private void OnEnable()
    {
        SetPumpkin();
    }

    public void SetPumpkin()
    {
        for (int i = 0; i < _itemNum; i++)
        {
            // Refreshed on every enable, so the counts match the inventory whenever the page
            // opens.
            _lsPumpkin[i].txtNum.text = MonoService<GameData>.Instance.Inventory.HalloweenItems[i].ToString();
            _lsPumpkin[i].icon.sprite = MonoService<GameData>.Instance.HalloweenData.itemInfor[i].Icon;
        }
    }

    /// <summary>
    /// Animates the text over 0.5 s toward the inventory value read at call time, so call it after
    /// the inventory has changed; itemType indexes both lists.
    /// </summary>
    public void UsePumpkin(int itemType)
    {
        _lsPumpkin[itemType].txtNum.DOText(MonoService<GameData>.Instance.Inventory.HalloweenItems[itemType].ToString(), 0.5f);
    }

    public IEnumerator MoveEarnedIcon(Image rewardIcon)
    {
        float growTime = 1f;
        float moveTime = 1f;

        _earnedIcon.sprite = rewardIcon.sprite;
        _earnedPanel.SetActive(true);
        _earnedIcon.transform.position = rewardIcon.transform.position;

        // The icon grows from whatever scale it has, which is zero after a previous run. Each
        // yield gets the same duration as its tween, so the move starts only after the grow, and
        // the whole sequence lasts two seconds.
        _earnedIcon.transform.DOScale(Vector3.one, growTime);
        yield return Yielders.Get(growTime);
        _earnedIcon.transform.DOMove(_btnBack.transform.position, moveTime);
        _earnedIcon.transform.DOScale(Vector3.zero, moveTime);

        yield return Yielders.Get(moveTime);

        _earnedPanel.SetActive(false);
    }

    public void MoveToShip()
    {
        // In a ScrollRect, a normalized vertical position of 0 is the bottom of the content.
        _rewardPanel.verticalNormalizedPosition = 0;
    }

    public override void HideToBackToPrePage()
    {
        base.HideToBackToPrePage();
        UIManager.Instance.HalloweenPage.CheckCanExchange();
    }
}
