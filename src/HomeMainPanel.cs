using Spine.Unity;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// The ship and drone on show on the home page, with the animation of every ship and drone in the
/// order of the upgrade tables.
/// </summary>
public class HomeMainPanel : MonoBehaviour
{
    const string ShipAniPath = "Spine/Ships/Ship";
    const string DroneAniPath = "Spine/Drones/Drone";

    public SkeletonDataAsset[] ShipAniData;
    public SkeletonDataAsset[] DroneAniData;
    [SerializeField] private SkeletonGraphic _ship;
    [SerializeField] private SkeletonGraphic _drone;

    private void Awake()
    {
        var data = MonoService<GameData>.Instance;
        if (ShipAniData.Length == 0)
            ShipAniData = LoadAll(ShipAniPath, data.ShipsUpgradeData.Ships.Count);
        if (DroneAniData.Length == 0)
            DroneAniData = LoadAll(DroneAniPath, data.DronesUpgradeData.Drones.Count);
    }

    private void OnEnable()
    {
        var player = MonoService<GameData>.Instance.PlayerInfo;
        _ship.skeletonDataAsset = ShipAniData[player.IndexShip];
        _ship.Initialize(true);
        // A negative IndexDrone: no drone is equipped, none on show.
        _drone.gameObject.SetActive(player.IndexDrone >= 0);
        if (player.IndexDrone < 0) return;
        _drone.skeletonDataAsset = DroneAniData[player.IndexDrone];
        _drone.Initialize(true);
    }

    static SkeletonDataAsset[] LoadAll(string path, int count)
    {
        var result = new SkeletonDataAsset[count];
        for (int i = 0; i < count; i++)
            result[i] = Resources.Load<SkeletonDataAsset>(path + (i + 1));
        return result;
    }
}
