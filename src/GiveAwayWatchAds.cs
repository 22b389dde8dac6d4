/*
 * Drives a give-away panel built on an ad reward: at Start it prints each reward's min–max range
 * and subscribes to the ad-completed event of _reward. When an ad completes, the panel switches to
 * an earned-reward view and shuffles the icon for three seconds. It then shows the icon and amount
 * of _reward.Result and enables the claim button. Claiming credits Result to PlayerInfo under
 * ChangeCurrencyArea.Ads, restores the reward view and back button, and closes the popup, so
 * _reward.Result must be set by the time the reveal runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;
using DG.Tweening;

public class GiveAwayWatchAds : MonoBehaviour
{
    [SerializeField] private GetRewardByAds _reward;
    [SerializeField] private GameObject _rewardSet;
    [SerializeField] private Text _txtCoinNum;
    [SerializeField] private Text _txtGemNum;
    [SerializeField] private Text _txtFuelNum;

    [Header("Earned reward")]
    [SerializeField] private Text _txtEarnedNum;
    [SerializeField] private RandomRewardSprite _rewardIcon;
    [SerializeField] private ButtonAnimation _btnClaim;

    private void Start()
    {
        SetTextReward();
        _btnClaim.onClick.AddListener(OnClaimClick);
        _reward.OnCompletedAds += OnCompletedAds;
    }

    private void SetTextReward()
    {
        // Any type that is neither Coin nor Gem is written to the fuel text; if two entries share
        // a type, the later one overwrites the text.
        foreach(var infor in _reward.Infors)
        {
            if(infor.Type == AllRewardType.Coin)
            {
                SetTextReward(_txtCoinNum, infor);
            }
            else if (infor.Type == AllRewardType.Gem)
            {
                SetTextReward(_txtGemNum, infor);
            }
            else
            {
                SetTextReward(_txtFuelNum, infor);
            }
        }
    }

    private void SetTextReward(Text txt, GetRewardByAds.RewardInfor infor)
    {
        // MinNumber 10 and MaxNumber 50 give "10 - 50".
        txt.text = string.Format("{0} - {1}", infor.MinNumber, infor.MaxNumber);
    }

    private void ClaimSetting(bool activeClaimSet, bool activeRewardSet)
    {
        // The first flag toggles the claim button and the parent of the reward icon; the second
        // toggles the ad reward object and _rewardSet.
        _btnClaim.gameObject.SetActive(activeClaimSet);
        _rewardIcon.transform.parent.gameObject.SetActive(activeClaimSet);
        _reward.gameObject.SetActive(activeRewardSet);
        _rewardSet.SetActive(activeRewardSet);
    }

    private void OnClaimClick()
    {
        UIManager.Instance.HomePage.ResetWatchAds();
        GetComponent<Image>().color = Color.white;
        UIManager.Instance.GiveAwayPopup.BtnBack.gameObject.SetActive(true);
        ClaimSetting(false, true);
        _txtEarnedNum.gameObject.SetActive(true);
        MonoService<GameData>.Instance.PlayerInfo
            .GetAllRewardType(_reward.Result.Type, _reward.Result.ExtendId, _reward.Result.Number, ChangeCurrencyArea.Ads);
        UIManager.Instance.GiveAwayPopup.HideToBackToPrePage();
    }    

    private void OnCompletedAds()
    {
        UIManager.Instance.GiveAwayPopup.BtnBack.gameObject.SetActive(false);
        GetComponent<Image>().color = Color.clear;
        _txtEarnedNum.gameObject.SetActive(false);
        ClaimSetting(true, false);
        // The claim button is kept off after ClaimSetting turned it on; WaitToShowReward turns it
        // on only after the result is shown, so the reward cannot be claimed before it appears.
        _btnClaim.gameObject.SetActive(false);

        _rewardIcon.Play();
        StartCoroutine(WaitToShowReward(3));
    }

    private IEnumerator WaitToShowReward(float time)
    {
        // Yields the wait object Yielders returns for the given time (3 from OnCompletedAds)
        // before the shuffle stops.
        yield return Yielders.Get(time);
        _rewardIcon.Stop();
        _rewardIcon.SetSprite(_reward.Result.Icon);
        _txtEarnedNum.gameObject.SetActive(true);

        // DOTween types the amount into the text over 0.2 seconds, scrambling with digit
        // characters.
        _txtEarnedNum.DOText(_reward.Result.Number.ToString(), 0.2f, false, ScrambleMode.Numerals);
        _btnClaim.gameObject.SetActive(true);
    }
}
