/*
 * Drives the black-market reset panel from two CountDownController timers, one for the automatic
 * market reset and one for the reset-by-ad cooldown. Start wires both timers. When the market
 * timer expires or an ad reward arrives, the market data in GameData is reset and the page's slots
 * are redrawn. One helper sets the watch button's interactable state, the cooldown text's
 * visibility and the grayscale amount together.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BlackMarketResetPanel : MonoBehaviour
{
    [SerializeField] Text _txtResetTime;
    [SerializeField] ButtonAnimation _btnWatch;
    [SerializeField] Text _txtAdsResetTime;

    /// <summary>
    /// This editor context-menu helper fills the references by child name: txtReset, btnWatch, and
    /// txtAdsReset under the button.
    /// </summary>
    [ContextMenu("Init")]
    void Init()
    {
        _txtResetTime = transform.Find("txtReset").GetComponent<Text>();
        _btnWatch = transform.Find("btnWatch").GetComponent<ButtonAnimation>();
        _txtAdsResetTime = _btnWatch.transform.Find("txtAdsReset").GetComponent<Text>();
    }

    void Start()
    {
        SetResetTime();
        SetWatchBtn();
    }

    /// <summary>
    /// Effect is written to every grayscale component under the button, with 1 used while locked
    /// and 0 when clickable.
    /// </summary>
    void SetWatchBtn(bool isInteractable, bool isActive, float effect)
    {
        _btnWatch.interactable = isInteractable;
    	_txtAdsResetTime.gameObject.SetActive(isActive);
        _btnWatch.GetComponentsInChildren<_2dxFX_GrayScale>().ToList().ForEach(a =>
        {
            a._EffectAmount = effect;
        });
    }

    void SetWatchBtn()
    {
        var countDown = Sydelio.Common.MonoService<CountDownController>.Instance.CountDownResetMarketByAds;
        // The click listener is attached once; the button takes clicks only while the ad cooldown
        // is finished.
        _btnWatch.onClick.AddListener(OnWatchClicked);
        if (!countDown.Done)
        {
            countDown.OnTick += () =>
            {
                _txtAdsResetTime.text = countDown.GetTime();
            };
            SetWatchBtn(false, true, 1);
        }
        else
        {
            SetWatchBtn(true, false, 0);
        }
        // Each end of the cooldown, the one running now or one a watched ad starts, frees the button.
        countDown.OnComplete += () =>
        {
            SetWatchBtn(true, false, 0);
        };
    }

    void OnWatchClicked()
    {
        var countDown = Sydelio.Common.MonoService<CountDownController>.Instance.CountDownResetMarketByAds;
        // The cooldown restarts and the market resets only inside the callback given to
        // ShowRewardVideo.
        AdsModify.ShowRewardVideo("ResetMarket", AdsType.Reset_shop.ToString(), () =>
        {
            countDown.StartCountDown(true);
            countDown.OnTick += () =>
            {
                _txtAdsResetTime.text = countDown.GetTime();
            };
            SetWatchBtn(false, true, 1f);
            ResetMarket();
        });
    }

    void SetResetTime()
    {
        var countDown = Sydelio.Common.MonoService<CountDownController>.Instance.CountDownResetMarket;
        // A finished timer is restarted with true and the market resets at once. A running timer
        // is resumed with false and keeps its remaining time.
        if (countDown.Done)
        {
            countDown.StartCountDown(true); 
            countDown.OnTick += () =>
            {
                _txtResetTime.text = string.Format("Reset in: {0}", countDown.GetTime());
            };
            ResetMarket();
        }
        else
        {
            countDown.StartCountDown(false);
            countDown.OnTick += () =>
            {
                _txtResetTime.text = string.Format("Reset in: {0}", countDown.GetTime());
            };
        }
        // Each later expiry restarts the timer and resets the market again, so the cycle repeats.
        countDown.OnComplete += () =>
        {
            countDown.StartCountDown(true);
            ResetMarket();
        };
    }

    void ResetMarket()
    {
        Sydelio.Common.MonoService<GameData>.Instance.BlackMarketSlotData.ResetMarket();
        UIManager.Instance.BlackMarketPage.UpdateSlot();
    }
}
