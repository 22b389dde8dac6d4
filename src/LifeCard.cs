using System;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// The Life card: extra lives earned by kills (the card's first value is the kills per life, its
/// second the most lives held at once), spent to revive the ship where it fell.
/// </summary>
public static class LifeCard
{
    private static int _currentLife;
    private static int _maxLife;
    /// <summary>
    /// Set by the skill button: takes a life from the button's count.
    /// </summary>
    public static Action UseItem;

    public static void InitData()
    {
        _currentLife = 0;
        _maxLife = Mathf.Max(1, (int)MonoService<GameData>.Instance.GetNumeralCard(CardType.Life, 1));
    }

    public static void ClearAllLife()
    {
        _currentLife = 0;
        _maxLife = 0;
        UseItem = null;
    }

    public static bool IsCanRevive()
    {
        return _currentLife > 0;
    }

    public static int GetCurrentLife()
    {
        return _currentLife;
    }

    public static int GetMaxLife()
    {
        return _maxLife;
    }

    /// <summary>
    /// One more life, unless the lives are full.
    /// </summary>
    public static bool IncreaseLife()
    {
        if (_currentLife >= _maxLife)
            return false;
        _currentLife++;
        return true;
    }

    public static void UseLife()
    {
        if (_currentLife <= 0)
            return;
        _currentLife--;
        if (UseItem != null)
            UseItem();
    }
}
