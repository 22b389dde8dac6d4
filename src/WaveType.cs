/// <summary>
/// What a wave of a level brings on: enemies in formation, a boss, gift boxes or rocks.
/// </summary>
public enum WaveType
{
    Enemy,
    Boss,
    GiftBox,
    Rock
}
