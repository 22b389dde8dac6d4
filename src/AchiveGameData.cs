/*
 * Stores one achievement's quest type, level and progress count, and every constructor derives a
 * readable Name from the type.
 */
using System;
using UniRx;

[Serializable]
public class AchiveGameData
{
    public string Name;
    public TypeQuest Type;
    public int Level;
    public int CurrentNumber;

    public Action<AchiveGameData> UpdateData;

    public AchiveGameData()
    {
        SetName();
    }

    public AchiveGameData(TypeQuest type)
    {
        Type = type;
        SetName();
    }

    public AchiveGameData(int level, int currentNumber, TypeQuest type)
    {
        Level = level;
        CurrentNumber = currentNumber;
        Type = type;
        SetName();
    }

    private void SetName()
    {
        var name = Type.ToString();
        // Starting at 1 leaves the first letter unspaced, and i++ skips the shifted capital; for
        // example, KillBoss becomes Kill Boss.
        for (var i = 1; i < name.Length; i++)
        {
            if (char.IsUpper(name[i]))
            {
                name = name.Insert(i, " ");
                i++;
            }
        }

        this.Name = name;
    }
}
