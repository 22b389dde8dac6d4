/// <summary>
/// The badges that IngameNotifiController turns on and off; each is the object named "Notifi" and
/// the key's name.
/// </summary>
public enum NotifiKey
{
    Storage,
    BlackMarket,
    EndlessMode,
    DailyMode,
    BossMode,
    HalloweenMode
}
