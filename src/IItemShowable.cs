using UnityEngine;

/// <summary>
/// What the hangar's lists and panels show of a ship, a drone or a card.
/// </summary>
public interface IItemShowable
{
    bool IsSelected { get; set; }
    CardType CardType { get; }
    string LevelShow { get; }
    int NumberStarShow { get; }
    int BorderShow { get; }
    bool IsEquip { get; }
    int OrderInList { get; }
    Sprite IconShow { get; }
    string GetShortInfo { get; }
    string Info { get; }
    string NameShow { get; }
    string DescriptionShow { get; }
}
