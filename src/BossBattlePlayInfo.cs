/// <summary>
/// How many times the current boss battle has been started; the first start uses the boost item
/// from the stock, later ones (replays of the same battle) use it differently.
/// </summary>
public static class BossBattlePlayInfo
{
    public static int PlayTime;
}
