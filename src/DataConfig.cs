using UnityEngine;

/// <summary>
/// Colours and sprites that several screens share, read from Resources "Datas/DataConfig" on first
/// use.
/// </summary>
public class DataConfig : ScriptableObject
{
    private static DataConfig _instance;

    public static DataConfig Instance
    {
        get
        {
            if (_instance == null)
                _instance = Resources.Load<DataConfig>("Datas/DataConfig");
            return _instance;
        }
    }

    public Color BlueTxtColor;
    public Color ColorLevelCantPlay;
    public Color AlphaZeroColor;
    public Color DolarColor;
    public Color WarningColor;
    public Sprite BtnActiveBlue;
    public Sprite BtnActiveYellow;
    public Sprite BtnDeactiveGray;
    public Sprite BtnDeactiveDark;
    public Sprite BtnItalicGray;
    public Sprite BtnItalicYellow;
    public Sprite BombSprite;
    public Sprite BadBoxSprite;
    public Sprite NormalBoxSprite;
    public Sprite GoodBoxSprite;
    /// <summary>
    /// One frame per star count, from one star up.
    /// </summary>
    public Sprite[] BoundCards;
    public Sprite[] BoundIconCards;
}
