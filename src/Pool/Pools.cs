/// <summary>
/// The player's bullets.
/// </summary>
public class BulletPool : PoolBase<BulletPool>
{
}

/// <summary>
/// The drone's bullets.
/// </summary>
public class DroneBulletPool : PoolBase<DroneBulletPool>
{
}

/// <summary>
/// The enemies' bullets.
/// </summary>
public class EnemyBulletPool : PoolBase<EnemyBulletPool>
{
}

/// <summary>
/// Hit, fire, explosion and level-up effects.
/// </summary>
public class EffectPool : PoolBase<EffectPool>
{
}

/// <summary>
/// The score numbers that jump up where an enemy dies.
/// </summary>
public class ScoreJumpPool : PoolBase<ScoreJumpPool>
{
}
