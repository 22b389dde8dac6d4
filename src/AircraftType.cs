/// <summary>
/// The ships that the sale packs give, by their index in ShipsUpgradeData.Ships.
/// </summary>
public enum ShipType
{
    GreyFox,
    WhiteAngel,
    DarkShadow,
    WhiteJustice
}

/// <summary>
/// The drones that the sale packs give, by their index in DronesUpgradeData.Drones.
/// </summary>
public enum DroneType
{
    Runner,
    WhiteAngel
}
