using System;

/// <summary>
/// Shop events for the analytics log.
/// </summary>
public static class LogEvent
{
    /// <summary>
    /// type is the EquipmentType of the aircraft: ship or drone.
    /// </summary>
    public static void BuyAircraft(int id, Enum type, int level)
    {
        Analytic.Tracking.LogAircraft(id, type.Equals(EquipmentType.Ship), level);
    }
}
