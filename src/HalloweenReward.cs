/*
 * Sets up one Halloween exchange row from its reward entry and keeps its claim button's look in
 * step with the pumpkins held. The page found in Awake supplies the sprites and colours of both
 * states and is told of each claim. Every claim rechecks all rows on the page, since they draw on
 * one stock.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the Halloween exchange page: the reward of HalloweenData.rewardInfor[id] and the
/// pumpkins it takes. Claiming spends the pumpkins and gives the reward; a row short of pumpkins
/// shows as can't-claim and its button does nothing.
/// </summary>
public class HalloweenReward : MonoBehaviour
{
    public int id;

    [SerializeField] private Image _icon;
    [SerializeField] private Text _txtNumber;
    [SerializeField] private Image _neededIcon;
    [SerializeField] private Text _txtNeeded;
    [SerializeField] private ButtonAnimation _btnClaim;

    private HalloweenExchangePage _page;

    private void Awake()
    {
        // Awake runs before OnEnable and Start, so the page is known whenever either checks the
        // claim state.
        _page = GetComponentInParent<HalloweenExchangePage>();
    }

    private void Start()
    {
        var infor = MonoService<GameData>.Instance.HalloweenData.rewardInfor[id];
        _icon.sprite = infor.icon;
        _txtNumber.text = infor.number.ToString();
        _neededIcon.sprite = MonoService<GameData>.Instance.HalloweenData.itemInfor[(int)infor.needed.type].Icon;
        _txtNeeded.text = infor.needed.number.ToString();
        _btnClaim.onClick.AddListener(OnClaimClick);
        CheckCanClaim();
    }

    private void OnEnable()
    {
        // Refreshing on enable shows stock changes made while the row was hidden.
        if (_page != null) CheckCanClaim();
    }

    private bool CanClaim()
    {
        var needed = MonoService<GameData>.Instance.HalloweenData.rewardInfor[id].needed;
        return MonoService<GameData>.Instance.Inventory.HalloweenItems[(int)needed.type] >= needed.number;
    }

    public void CheckCanClaim()
    {
        bool canClaim = CanClaim();
        _btnClaim.GetComponent<Image>().sprite = canClaim ? _page.imgCanClaim : _page.imgCantClaim;
        _txtNeeded.color = canClaim ? _page.canClaim : _page.canNotClaim;
    }

    private void OnClaimClick()
    {
        // Clicks are refused while the UI lock is on or when pumpkins are short, so the button
        // does nothing then.
        if (UIManager.IsLockClick || !CanClaim()) return;
        var infor = MonoService<GameData>.Instance.HalloweenData.rewardInfor[id];
        // Pumpkins are spent by adding a negative amount; then the reward is granted and the save
        // written.
        MonoService<GameData>.Instance.Inventory.AddHalloweenItem(infor.needed.type, -infor.needed.number);
        MonoService<GameData>.Instance.PlayerInfo.GetAllRewardType(infor.type, infor.extendId, infor.number);
        MonoService<GameData>.Instance.PlayerInfo.SaveData();
        SoundController.Instance.RunClickSound();
        _page.UsePumpkin((int)infor.needed.type);
        StartCoroutine(_page.MoveEarnedIcon(_icon));
        Events.ItemAction("halloween_exchange", infor.type.ToString(), Events.Category.Item, infor.number);
        // Every row follows the pumpkins left.
        foreach (var reward in _page.GetComponentsInChildren<HalloweenReward>())
        {
            reward.CheckCanClaim();
        }
    }
}
