/*
 * Editor-created asset listing ship upgrade data; GetIndex returns a ship's list position by
 * exact, case-sensitive ordinal name match, or -1 when none matches.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ShipsUpgradeData", menuName = "Datas/ShipsUpgradeData")]
public class ShipsUpgradeData : ScriptableObject
{
    public List<ShipUpgradeData> Ships = new List<ShipUpgradeData>();

    public int GetIndex(string shipName)
    {
        return Ships.FindIndex(ship => string.Compare(ship.Name, shipName, System.StringComparison.Ordinal) == 0);
    }
}
