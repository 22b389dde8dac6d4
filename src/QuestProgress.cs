/*
 * A serializable progress record for one quest, keyed by type plus extra id, with level, count and
 * flags.
 */
using System;

[Serializable]
public class QuestProgress
{
    public QuestType Type;
    public int ExtendId; //враг, локация и тд
    public int Lvl;
    public int Num;
    public bool IsAddByLvl;
    public bool IsDone;

    public QuestProgress()
    {
    }

    public QuestProgress(QuestType type, int extendId)
    {
        Type = type;
        ExtendId = extendId;
    }
}
