/// <summary>
/// What the equipment page's list is for: showing, or picking cards to feed the upgrade.
/// </summary>
public enum TypeCardPage
{
    None,
    Upgrade
}

/// <summary>
/// The card list's sort; the sort button cycles them and wraps after Level.
/// </summary>
public enum TypeSortCard
{
    Type,
    Rarety,
    Level
}
