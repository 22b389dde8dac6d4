/// <summary>
/// How a team wave's enemies keep moving once they stand in formation (EnemyMoveHandler).
/// </summary>
public enum IdleType
{
    None,
    StayAndJump,
    TwoPartX,
    TwoPartY,
    WaveJump,
    Random,
    Switch,
    RandomSwitch,
    Around,
    MoveX,
    MoveXY
}
