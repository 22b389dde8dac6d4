using System;

/// <summary>
/// A place in a level's 7 by 7 formation grid: Row grows downward, Coll to the right.
/// </summary>
[Serializable]
public class Cell
{
    public int Row;
    public int Coll;
}
