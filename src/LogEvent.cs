using System;
using Sydelio.Common;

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
        Events.Log("buy_aircraft", Events.ParameterBuilder.Create().Add("id", id).Add("type", type.ToString()).Add("level", level));
    }
}
