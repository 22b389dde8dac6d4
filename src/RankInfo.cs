/*
 * Describes one rank's perks as Unity-serialized private fields behind read-write properties, and
 * builds a multi-line text summary of them. Values come either from the inspector through the
 * parameterless constructor or from the full constructor. The full constructor leaves Lp at 0.
 */
using UnityEngine;

[System.Serializable]
public class RankInfo
{
    /// <summary>
    /// SerializeField makes Unity save these private fields and show them in the inspector, while
    /// code uses the properties.
    /// </summary>
    [SerializeField]
    Sprite _icon;
    [SerializeField]
    string _name;
    [SerializeField]
    float _perchaseBonus;
    [SerializeField]
    float _discount;
    [SerializeField]
    bool _isSpinReward;
    [SerializeField]
    bool _isDoubleQuest;
    [SerializeField]
    bool _isDoubleCoinInCome;
    [SerializeField]
    int _lp;


    public RankInfo() { }

    public RankInfo(Sprite icon, string name, float perchaseBonus, float discount, bool isSpinReward, bool isDoubleQuest, bool isDoubleCoinInCome)
    {
        _icon = icon;
        _name = name;
        _perchaseBonus = perchaseBonus;
        _discount = discount;
        _isSpinReward = isSpinReward;
        _isDoubleQuest = isDoubleQuest;
        _isDoubleCoinInCome = isDoubleCoinInCome;
    }

    public Sprite Icon
    {
        get { return _icon; }
        set { _icon = value; }
    }
    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    public float PerchaseBonus
    {
        get { return _perchaseBonus; }
        set { _perchaseBonus = value; }
    }

    public float Discount
    {
        get { return _discount; }
        set { _discount = value; }
    }

    public bool IsSpinReward
    {
        get { return _isSpinReward; }
        set { _isSpinReward = value; }
    }

    public bool IsDoubleQuest
    {
        get { return _isDoubleQuest; }
        set { _isDoubleQuest = value; }
    }

    public bool IsDoubleCoinInCome
    {
        get { return _isDoubleCoinInCome; }
        set { _isDoubleCoinInCome = value; }
    }

    public int Lp
    {
        get { return _lp; }
        set { _lp = value; }
    }

    /// <summary>
    /// Fractions are shown as percents, so a PerchaseBonus of 0.1 gives "- Purchase bonus 10 %".
    /// Discount is formatted with G7, which allows at most seven significant digits, while
    /// PerchaseBonus uses the default float format. Each true flag adds one more line.
    /// </summary>
    public string GetDescription()
    {
        return "- Purchase bonus " + PerchaseBonus * 100 + " %"
                            + "\n- Discount " + (Discount * 100).ToString("G7") + " %" +
                            (IsSpinReward ? "\n- Increase spine reward and change" : string.Empty) +
                            (IsDoubleQuest ? "\n- Double coin from quest" : string.Empty) +
                            (IsDoubleCoinInCome ? "\n- Increase 1,5 time coin income" : string.Empty);
    }
}
