/*
 * Plays the evolve animation for the selected ship or drone and applies the evolve to saved data.
 * The info panel starts DoEvolve after payment. It loads the Spine skeleton for the selected index
 * with a skin from the current rank, waits a second, then plays the charge and discharge
 * particles. It then moves the info group here, calls EvolveAircraft and plays the new rank's
 * one-shot upgrade animation. The Completed button hides the panel and the popup, returns the info
 * group, reloads cards and re-enables back.
 */
using System;
using System.Collections;
using Sydelio.Common;
using Spine;
using Spine.Unity;
using UnityEngine;

public class AircraftEvolvingPanel : MonoBehaviour
{
    #region Field
    [SerializeField] private SkeletonGraphic    _aircraftIcon;
    [SerializeField] private ParticleSystem     _chargeEffect;
    [SerializeField] private ParticleSystem     _dischargeEffect;
    [SerializeField] private ButtonAnimation    _btnCompleted;

    /// <summary>
    /// The skin and upgrade names get rank minus one appended, e.g. rank 3 gives "Skin_Lv2" and
    /// "Up_Lv2".
    /// </summary>
    private string _idleAni  = "Idle_1";
    private string _skinAni  = "Skin_Lv";
    private string _evolveAni  = "Up_Lv";
    #endregion
    
    private void Start()
    {
        _btnCompleted.onClick.AddListener(OnCompletedClick);
    }

    public IEnumerator DoEvolve()
    {
        SkeletonDataAsset[] aircraftAni;
        bool isShip;
        if (EquipmentPage.TypeItemSelected == EquipmentType.Ship)
        {
            aircraftAni = UIManager.Instance.HomePage.MainPanel.ShipAniData;
            isShip = true;
        }
        else
        {
            aircraftAni = UIManager.Instance.HomePage.MainPanel.DroneAniData;
            isShip = false;
        }
        gameObject.SetActive(true);
        _aircraftIcon.skeletonDataAsset = aircraftAni[EquipmentPage.OldIndexItemSelect];
        // A delegate rather than a stored record, so each call reads current data and sees the
        // rank change made by EvolveAircraft.
        Func<bool, int, ShipDataInfor> aircraftInfor = MonoService<GameData>.Instance.CurrentAircraftData.GetAircraftInfor;
        // The skin name must be set before Initialize(true), which rebuilds the skeleton with it.
        _aircraftIcon.initialSkinName = $"{_skinAni}{aircraftInfor(isShip, EquipmentPage.OldIndexItemSelect).Rank-1}"; 
        _aircraftIcon.Initialize(true);
        _aircraftIcon.AnimationState.SetAnimation(0, _idleAni, true);

        yield return Yielders.Get(1f);
        SetEffect(_chargeEffect);
        // Waiting duration plus start lifetime lets particles emitted near the end live out their
        // lifetime before the effect is hidden.
        yield return Yielders.Get(_chargeEffect.main.duration + _chargeEffect.main.startLifetimeMultiplier);
        SetEffect(_chargeEffect, false);
        SetEffect(_dischargeEffect);
        UIManager.Instance.EquipmentPage.AircraftEvolvePopup.EvolveInforPanel.SetEvolveInforGroupParent(transform);
        _btnCompleted.gameObject.SetActive(true);

        // Applied after the charge effect, so the skin and animation names built next use the
        // raised rank.
        MonoService<GameData>.Instance.CurrentAircraftData.EvolveAircraft(EquipmentPage.TypeItemSelected == EquipmentType.Ship, EquipmentPage.OldIndexItemSelect);
        _aircraftIcon.initialSkinName = $"{_skinAni}{aircraftInfor(isShip, EquipmentPage.OldIndexItemSelect).Rank - 1}";
        _aircraftIcon.Initialize(true);
        _aircraftIcon.AnimationState.SetAnimation(0, $"{_evolveAni}{aircraftInfor(isShip, EquipmentPage.OldIndexItemSelect).Rank - 1}", false);
        // The handler compares names, so only the upgrade animation returns to the idle loop;
        // completions of the looping idle are ignored.
        _aircraftIcon.AnimationState.Complete += AnimationState_Complete;

        yield return Yielders.Get(_dischargeEffect.main.duration);
        SetEffect(_dischargeEffect, false);
        // The progress text updates only after the discharge effect has run its duration.
        UIManager.Instance.EquipmentPage.AircraftEvolvePopup.EvolveInforPanel.SetTxtProgress();
    }

    private void SetEffect(ParticleSystem effect, bool isNeedActive = true)
    {
        if(isNeedActive)
        {
            effect.gameObject.SetActive(true);
            effect.Play();
        }
        else
        {
            effect.gameObject.SetActive(false);
        }
    }

    private void AnimationState_Complete(TrackEntry trackEntry)
    {
        // The expected name is rebuilt from the current rank, so it matches only while the rank is
        // unchanged since the animation started.
        if(trackEntry.animation.Name.Equals($"{_evolveAni}{MonoService<GameData>.Instance.CurrentAircraftData.GetAircraftInfor(EquipmentPage.TypeItemSelected == EquipmentType.Ship, EquipmentPage.OldIndexItemSelect).Rank - 1}"))
        {
            _aircraftIcon.AnimationState.SetAnimation(0, _idleAni, true);
        }
    }

    private void OnCompletedClick()
    {
        gameObject.SetActive(false);
        AircraftEvolvePopup evolvePopup = UIManager.Instance.EquipmentPage.AircraftEvolvePopup;
        evolvePopup.gameObject.SetActive(false);
        // The row group goes back under the popup before the cards reload and the back button
        // returns.
        evolvePopup.EvolveInforPanel.SetEvolveInforGroupParent(evolvePopup.transform);
        UIManager.Instance.EquipmentPage.LoadDataCardFromInventory();
        _btnCompleted.gameObject.SetActive(false);
        UIManager.Instance.EquipmentPage.SetActiveBtnBack(true);
    }
}
