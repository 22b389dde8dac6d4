/// <summary>
/// The mode a run is played in. The campaign is named Normal where a run is chosen, and Classic or
/// Campaign where the in-game code checks it: the three names are one mode.
/// </summary>
public enum ModePlay
{
    Normal = 0,
    Classic = Normal,
    Campaign = Normal,
    Endless = 1,
    Boss = 2,
    Halloween = 3
}
