using Sydelio.Common;
using UnityEngine;

/// <summary>
/// The VIP offer on the home page. Buying it makes the player VIP, which unlocks the VIP avatar.
/// </summary>
public class VipPopup : MonoBehaviour
{
    public static string VipIap = "vip";
    [SerializeField] private ButtonAnimation _btnBuy;
    [SerializeField] private ButtonAnimation _btnClose;

    private void Start()
    {
        _btnBuy.onClick.AddListener(() => MonoService<UnityIap>.Instance.Buy(VipIap, BoughtVip));
        _btnClose.onClick.AddListener(() => gameObject.SetActive(false));
    }

    public void ShowBuyPopup()
    {
        gameObject.SetActive(true);
    }

    private void BoughtVip()
    {
        GameData.Instance.PlayerInfo.PlayerProfile.IsVip = true;
        GameData.Instance.PlayerInfo.SaveData();
        QuestController.Instance.AddAvatarProgress(AvatarMissionType.BoughtVip, 1, false);
        gameObject.SetActive(false);
    }
}
