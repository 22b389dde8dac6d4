/*
 * Runs a popup that offers to skip the current boss fight for gems. SetActionSkipBossBattle shows
 * it with the price from BossBattleLoader and wires both buttons; the skip button works only when
 * the player's gems cover the price. Skipping spends the gems and runs the boss-die callback,
 * while cancelling runs the attack callback. Both hide the popup and the popup page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UniRx;
using Sydelio;
using Sydelio.Common;

public class SkipBossBattlePopup : MonoBehaviour
{
    #region Variables

    [SerializeField]
    private ButtonAnimation _btaSkipBoss;
    [SerializeField]
    private ButtonAnimation _btaCancelSkipBoss;

    [SerializeField]
    private Text _tGemNeed;

    #endregion
    private void OnSkipBoss(int gemNeed, UnityAction actionBossDie)
    {
        MonoService<GameData>.Instance.PlayerInfo.UseGem(gemNeed, false);
        actionBossDie();
        gameObject.SetActive(false);
        UIManager.Instance.PopupPage.HidePageNonAction();

        // Disabling here keeps the skip button unusable until the next SetActionSkipBossBattle
        // call checks the gem count again.
        _btaSkipBoss.GetComponent<Image>().color = Color.gray;
        _btaSkipBoss.interactable = false;
    }

    private void OnCancelSkipBoss(UnityAction actionBossAttack)
    {
        gameObject.SetActive(false);
        UIManager.Instance.PopupPage.HidePageNonAction();
        // The attack callback runs only after the popup and page are hidden.
        actionBossAttack();
    }

    /// <summary>
    /// Each call replaces the click listeners, so a click runs only this opening's callbacks.
    /// </summary>
    public void SetActionSkipBossBattle(UnityAction actionBossAttack, UnityAction actionBossDie)
    {
        gameObject.SetActive(true);
        var bossInfo = BossBattleLoader.GetCurrentBossInfomation();
        _tGemNeed.text = bossInfo.GemSkipPrice.ToString();
        // Equal counts suffice: with 50 gems and a price of 50, the skip is offered.
        var canSkipBoss = MonoService<GameData>.Instance.PlayerInfo.Gem >= bossInfo.GemSkipPrice;
        _btaCancelSkipBoss.onClick.RemoveAllListeners();
        _btaCancelSkipBoss.onClick.AddListener(() =>
        {
            OnCancelSkipBoss(actionBossAttack);
        });
        _btaSkipBoss.onClick.RemoveAllListeners();

        if (canSkipBoss)
        {
            _btaSkipBoss.GetComponent<Image>().color = Color.white;
            _btaSkipBoss.interactable = true;
            _btaSkipBoss.onClick.AddListener(() =>
            {
                OnSkipBoss(bossInfo.GemSkipPrice, actionBossDie);
            });
        }
        else
        {
        {
            _btaSkipBoss.GetComponent<Image>().color = Color.gray;
            _btaSkipBoss.interactable = false;
        }
        }
    }
}
