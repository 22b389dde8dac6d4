using Sydelio.Common;
using UnityEngine;

/// <summary>
/// The game's shared countdowns, made again with each scene that asks for them (the pages made
/// with it hook their handlers on). Each keeps its end time in PlayerPrefs.
/// </summary>
public class CountDownController : MonoServiceDestroyOnLoad<CountDownController>
{
    public LocalCountDown CountDownFuel;
    public LocalCountDown CountDownBox;
    public LocalCountDown CountDownFree;
    public LocalCountDown CountDownVideo;
    public LocalCountDown CountDownBuyShip;
    public LocalCountDown CountDownHalloween;
    public LocalCountDown CountDownResetMarket;
    public LocalCountDown CountDownResetMarketByAds;
    public LocalCountDownForCurrency CountDownFreeGold;

    /// <summary>
    /// Fuel that CountDownFuel gives back each time it ends, up to a full tank (the fuel a new
    /// player starts with).
    /// </summary>
    [SerializeField] private int _fuelStep = 1;

    public override void OnAwake()
    {
        // The scene's times, in seconds, where it set none.
        SetMaxTime(CountDownFuel, 300);
        SetMaxTime(CountDownBox, 4 * 3600);
        SetMaxTime(CountDownFree, 24 * 3600);
        SetMaxTime(CountDownVideo, 300);
        SetMaxTime(CountDownBuyShip, 300);
        SetMaxTime(CountDownHalloween, 24 * 3600);
        SetMaxTime(CountDownResetMarket, 6 * 3600);
        SetMaxTime(CountDownResetMarketByAds, 3600);
        if (CountDownFreeGold.NumberItem == null || CountDownFreeGold.NumberItem.Length == 0)
        {
            CountDownFreeGold.NumberItem = new[] { 100, 200, 300, 500 };
        }
        // The free gold counters: a day for the day's videos, five minutes between two videos.
        SetMaxTime(CountDownFreeGold.transform.Find("_counter"), 24 * 3600);
        SetMaxTime(CountDownFreeGold.transform.Find("_counterSub"), 300);
        CountDownFreeGold.LoadData();
        CountDownFuel.OnComplete += RefillFuel;
        // The fuel that fell due since the saved end: a step at that end and one more for each
        // MaxTime after it.
        if (CountDownFuel.Overdue > System.TimeSpan.Zero)
        {
            RefillFuel(1 + (int)(CountDownFuel.Overdue.TotalSeconds / CountDownFuel.MaxTime));
        }
    }

    private int MaxFuel
    {
        get { return MonoService<GameData>.Instance.StartItemData.StartFuel; }
    }

    /// <summary>
    /// While the tank is not full, the fuel countdown runs.
    /// </summary>
    private void Update()
    {
        if (CountDownFuel.Done && MonoService<GameData>.Instance.PlayerInfo.Fuel < MaxFuel)
        {
            CountDownFuel.StartCountDown();
        }
    }

    private void RefillFuel()
    {
        RefillFuel(1);
    }

    private void RefillFuel(int steps)
    {
        var player = MonoService<GameData>.Instance.PlayerInfo;
        if (player.Fuel < MaxFuel)
        {
            player.AddFuel(Mathf.Min(_fuelStep * steps, MaxFuel - player.Fuel));
        }
    }

    private static void SetMaxTime(Transform counter, int seconds)
    {
        if (counter != null)
        {
            SetMaxTime(counter.GetComponent<LocalCountDown>(), seconds);
        }
    }

    private static void SetMaxTime(LocalCountDown countDown, int seconds)
    {
        if (countDown.MaxTime <= 0)
        {
            countDown.MaxTime = seconds;
        }
        countDown.LoadData();
    }
}
