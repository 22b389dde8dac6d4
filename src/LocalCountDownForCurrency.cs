/*
 * Tracks how many reward videos have been watched against a table of reward amounts, gated by two
 * LocalCountDown components: a main counter on this object and a sub counter on its first child.
 * The watched count is kept in PlayerPrefs under "Current" plus the object name. It is written on
 * pause, on destroy and in Cancel, and read back on Start and on resume. SetAction wires the
 * counter and ad-availability events to the caller's callbacks. StartCount then moves the count
 * forward and starts idle counters, and Cancel moves it back.
 */
using System;
using UnityEngine;

public class LocalCountDownForCurrency : MonoBehaviour
{
    /// <summary>
    /// Reward amounts indexed by the watched count: entry 0 is the amount for the first video.
    /// </summary>
    public int[] NumberItem;
    [SerializeField] private int _numberSeen;

    [SerializeField] private LocalCountDown _counter;
    [SerializeField] private LocalCountDown _counterSub;

    /// <summary>
    /// Kept so OnVideoChange can report ad availability through the same callback the sub counter
    /// uses.
    /// </summary>
    private Action<bool, int> _whenSubFinish;
    
    /// <summary>
    /// One PlayerPrefs key shared by every instance, unlike the per-object watched-count key.
    /// </summary>
    private static string _currentDateMission = "CurrentDateMission";

    public bool IsFinish
    {
        get { return _counter.Done; }
    }

    public bool CanWatch
    {
        // With three amounts and a count of 3, this stays false even when the sub counter is done.
        get { return _counterSub.Done && _numberSeen < NumberItem.Length; }
    }

    public int GetCurrent
    {
        // Falls back to 0 when the count is past the end of the table or negative.
        get { return _numberSeen < NumberItem.Length && _numberSeen >= 0 ? NumberItem[_numberSeen] : 0; }
    }

    public void Reset()
    {
        // Unity calls Reset when the component is added or reset in the editor. It fills both
        // counter references from this object and its first child.
        _counter = GetComponent<LocalCountDown>();
        _counterSub = transform.GetChild(0).GetComponent<LocalCountDown>();
    }

    void Start()
    {
        _numberSeen = PlayerPrefs.GetInt("Current" + name, 0);
        CheckResetWatch();
    }

    public void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            PlayerPrefs.SetInt("Current" + name, _numberSeen);
        }
        else
        {
            _numberSeen = PlayerPrefs.GetInt("Current" + name, 0);
        }
    }

    private void OnDestroy()
    {
        PlayerPrefs.SetInt("Current" + name, _numberSeen);
        Sydelio.Common.Ads.UnRegisterOnRewardVideoChanged(OnVideoChange);
    }

    public void WatchVideo()
    {
        if (CanWatch)
            _counterSub.StartCountDown(true);
    }

    void CheckResetWatch()
    {
        var date = PlayerPrefs.GetString(_currentDateMission);
        var currentDate = DateTime.Now.ToShortDateString();
        // The stored value is compared as a culture-formatted short date string, so any difference
        // counts as a new day.
        if (date != currentDate)
        {
            // Set to 1 because Cancel subtracts one and, at 0, also stops the main counter.
            _numberSeen = 1;
            Cancel();
        }
    }

    public void SetAction(Action<bool, int> whenSubFinish, Action<int> setNewValue, Action<string> onTick = null)
    {
        _counter.OnStateChanged += () =>
        {
            // When the main counter finishes, the first amount is reported and the count returns
            // to zero.
            if (_counter.Done)
            {
                setNewValue(NumberItem[0]);
                _numberSeen = 0;
            }
        };

        // If the counter is already done, the handler runs now so the reset does not wait for a
        // state change.
        if (_counter.Done)
            _counter.OnStateChanged();
        
        _counterSub.OnStateChanged += () => { whenSubFinish(_counterSub.Done, GetCurrent); };
        _counterSub.OnTick += () =>
        {
            if (onTick != null)
                onTick("Next video in: " + _counterSub.GetTime());
        };

        _whenSubFinish = whenSubFinish;
        Sydelio.Common.Ads.RegisterOnRewardVideoChanged(OnVideoChange);
    }

    public void LoadData()
    {
        _counterSub.LoadData();
        _counter.LoadData();
    }

    public void StartCount()
    {
        // Starting from 0, the first call sets the count to 1 and starts the main counter if it is
        // idle.
        _numberSeen++;

        if (_counter.Done)
            _counter.StartCountDown(true);

        if (_counterSub.Done)
            _counterSub.StartCountDown(true);
    }

    public void Cancel()
    {
        _numberSeen--;
        PlayerPrefs.SetInt("Current" + name, _numberSeen);
        _counterSub.StopImmediately();
        // Back to no video seen: the day's counter that the first video started stops too.
        if (_numberSeen == 0)
            _counter.StopImmediately();
    }

    void OnVideoChange(Sydelio.Common.AdsEvent.OnRewardVideoChanged changed)
    {
        // Video availability and a finished sub counter must both hold before the caller is told a
        // video can be watched.
        _whenSubFinish(changed.available && _counterSub.Done, GetCurrent);
    }
}
