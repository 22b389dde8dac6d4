/// <summary>
/// What the profile's change popup is choosing: the player's avatar or the favourite aircraft.
/// </summary>
public enum ProfileChangeType
{
    Avatar,
    Ship
}
