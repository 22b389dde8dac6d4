/*
 * Keeps the drone attack components under this object and runs one at a time in response to game
 * events. Awake collects every DroneAttack child, including inactive ones, and hides them all. A
 * start-game event activates the object and selects a drone, a stop-game event deactivates it, and
 * a change-drone event switches the selection. Switching hides the old attack, reads the new
 * drone's upgrade data for its current level, sets fire rate and damage, and starts it. Listeners
 * added in Awake are removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class DroneController : MonoBehaviour
{
    /// <summary>
    /// Index into droneAttacks; any value outside the list means there is no current drone, and the
    /// getters return null.
    /// </summary>
    private int currentDroneIndex = 0;
    private List<DroneAttack> droneAttacks;

    public int GetCurrentDroneIndex() { return currentDroneIndex; }

    public DroneAttack GetCurrentDroneAttack()
    {
        if (currentDroneIndex < 0 || currentDroneIndex > droneAttacks.Count - 1)
        {
            return null;
        }

        return droneAttacks[currentDroneIndex];
    }

    #region MonoBehaviours

    private void Awake()
    {
        Sydelio.Common.EventDispatcher.AddListener<GameEvent.OnStartAttack>(OnStartAttack);
        Sydelio.Common.EventDispatcher.AddListener<GameEvent.OnStartGame>(OnStartGame);
        Sydelio.Common.EventDispatcher.AddListener<GameEvent.OnStopGame>(OnStopGame);
        Sydelio.Common.EventDispatcher.AddListener<GameEvent.OnChangeDrone>(OnChangeDroneEvent);

        droneAttacks = new List<DroneAttack>(transform.GetComponentsInChildren<DroneAttack>(true));

        foreach (DroneAttack drone in droneAttacks)
        {
            drone.Hide();
        }
    }

    private void OnChangeDroneEvent(GameEvent.OnChangeDrone eventParam)
    {
        ChangeDrone(eventParam.droneId);
    }

    private void OnDestroy()
    {
        Sydelio.Common.EventDispatcher.RemoveListener<GameEvent.OnStartAttack>(OnStartAttack);
        Sydelio.Common.EventDispatcher.RemoveListener<GameEvent.OnStartGame>(OnStartGame);
        Sydelio.Common.EventDispatcher.RemoveListener<GameEvent.OnStopGame>(OnStopGame);
        Sydelio.Common.EventDispatcher.RemoveListener<GameEvent.OnChangeDrone>(OnChangeDroneEvent);
    }

    #endregion

    private void OnStartAttack(GameEvent.OnStartAttack eventParam)
    {
    }

    private void OnStopGame(GameEvent.OnStopGame eventParam)
    {
        gameObject.SetActive(false);
    }

    private void OnStartGame(GameEvent.OnStartGame eventParam)
    {
        gameObject.SetActive(true);
        // A droneId of -2 means using the drone index saved in GamePlayState instead.
        ChangeDrone(eventParam.droneId == -2 ? Sydelio.Common.Service<Sydelio.GamePlayState>.Instance.CurDroneIndex : eventParam.droneId);
    }

    public void StartAttack()
    {
        DroneAttack attack = GetCurrentDroneAttack();
        if (attack != null)
        {
            attack.StartAttack();
        }
    }

    public void StopAttack()
    {
        DroneAttack attack = GetCurrentDroneAttack();
        if (attack != null)
        {
            GetCurrentDroneAttack().StopAttack();
        }
    }

    public void ChangeDrone(int droneIndex)
    {
        DroneAttack attack = GetCurrentDroneAttack();

        if (attack != null)
        {

            attack.Hide();
        }
        // The index is stored even when it is out of range, leaving no current drone until the
        // next change.
        currentDroneIndex = droneIndex;

        attack = GetCurrentDroneAttack();
        if (attack != null)
        {
            DroneUpgradeData droneUpgradeData = Sydelio.Common.MonoService<GameData>.Instance.DronesUpgradeData.Drones[currentDroneIndex];
            // formIndex is the aircraft's drone level capped at the number of upgrade levels; for
            // example, level 7 with 5 levels gives 5.
            int formIndex = Sydelio.Common.MonoService<GameData>.Instance.CurrentAircraftData.Drones[currentDroneIndex < 0 ? 0 : currentDroneIndex].Level > droneUpgradeData.Levels.Count ? droneUpgradeData.Levels.Count : Sydelio.Common.MonoService<GameData>.Instance.CurrentAircraftData.Drones[currentDroneIndex].Level;
            // Level 0 or below uses the first entry's fire rate and the base BulletDame; level n
            // reads entry n-1, so level 3 uses Levels[2].
            float fireRate = formIndex <= 0 ? droneUpgradeData.Levels[0].FireRate : droneUpgradeData.Levels[formIndex - 1].FireRate;
            float dmg = formIndex <= 0 ? droneUpgradeData.BulletDame : droneUpgradeData.Levels[formIndex - 1].Dam;
            attack.SetAttackData(fireRate, dmg);
            attack.StartAttack();
        }
    }
}
