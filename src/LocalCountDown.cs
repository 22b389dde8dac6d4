using System;
using UnityEngine;

/// <summary>
/// A countdown of MaxTime seconds whose end time is kept in PlayerPrefs, so it goes on while the
/// game is closed. It ticks on Update: OnTick once a second while it runs, OnStateChanged when
/// Done changes, OnComplete when the time is up.
/// </summary>
public class LocalCountDown : MonoBehaviour
{
    public int MaxTime;
    public Action OnTick;
    public Action OnComplete;
    public Action OnStateChanged;

    /// <summary>
    /// The PlayerPrefs key; when empty, the object's path in the scene.
    /// </summary>
    [SerializeField] private string _key;

    private bool _done = true;
    private bool _loaded;
    private DateTime _endTime;
    private int _lastSecond = -1;

    public bool Done
    {
        get
        {
            Load();
            return _done;
        }
    }

    private string Key
    {
        get
        {
            if (string.IsNullOrEmpty(_key))
            {
                _key = name;
                for (var parent = transform.parent; parent != null; parent = parent.parent)
                {
                    _key = parent.name + "/" + _key;
                }
            }
            return "CountDown_" + _key;
        }
    }

    /// <summary>
    /// Seconds left; 0 when done.
    /// </summary>
    public int RemainingSeconds
    {
        get { return Done ? 0 : Mathf.Max(0, (int)Math.Ceiling((_endTime - DateTime.UtcNow).TotalSeconds)); }
    }

    /// <summary>
    /// How long ago the saved end time passed, when LoadData found it passed while the game was
    /// closed (or its scene was not loaded); zero otherwise.
    /// </summary>
    public TimeSpan Overdue { get; private set; }

    /// <summary>
    /// Reads the saved end time again. An end time that passed while the game was closed leaves
    /// the countdown done, with no OnComplete; Overdue tells how long ago it ended.
    /// </summary>
    public void LoadData()
    {
        _loaded = true;
        _done = true;
        Overdue = TimeSpan.Zero;
        string saved = PlayerPrefs.GetString(Key, string.Empty);
        long ticks;
        if (saved.Length > 0 && long.TryParse(saved, out ticks))
        {
            _endTime = new DateTime(ticks, DateTimeKind.Utc);
            _done = _endTime <= DateTime.UtcNow;
            if (_done)
            {
                Overdue = DateTime.UtcNow - _endTime;
                PlayerPrefs.DeleteKey(Key);
            }
        }
    }

    private void Load()
    {
        if (!_loaded)
        {
            LoadData();
        }
    }

    /// <summary>
    /// With isRestart, or when it is not running, it starts again from MaxTime; otherwise it goes
    /// on to the end time it already has.
    /// </summary>
    public void StartCountDown(bool isRestart = false)
    {
        bool wasDone = Done;
        if (isRestart || wasDone)
        {
            _endTime = DateTime.UtcNow.AddSeconds(MaxTime);
            PlayerPrefs.SetString(Key, _endTime.Ticks.ToString());
            PlayerPrefs.Save();
        }
        _done = false;
        _lastSecond = -1;
        if (wasDone && OnStateChanged != null)
        {
            OnStateChanged();
        }
        Tick();
    }

    /// <summary>
    /// Stops it now, done, with no OnComplete.
    /// </summary>
    public void StopImmediately()
    {
        bool wasDone = Done;
        _done = true;
        PlayerPrefs.DeleteKey(Key);
        if (!wasDone && OnStateChanged != null)
        {
            OnStateChanged();
        }
    }

    private void Update()
    {
        if (!Done)
        {
            Tick();
        }
    }

    private void Tick()
    {
        int remaining = RemainingSeconds;
        if (remaining <= 0)
        {
            _done = true;
            PlayerPrefs.DeleteKey(Key);
            if (OnStateChanged != null) OnStateChanged();
            if (OnComplete != null) OnComplete();
            return;
        }
        if (remaining != _lastSecond)
        {
            _lastSecond = remaining;
            if (OnTick != null) OnTick();
        }
    }

    /// <summary>
    /// Time left as mm:ss, or hh:mm:ss from an hour up.
    /// </summary>
    public string GetTime()
    {
        var left = TimeSpan.FromSeconds(RemainingSeconds);
        if (left.TotalHours >= 1)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
        }
        return string.Format("{0:00}:{1:00}", left.Minutes, left.Seconds);
    }

    /// <summary>
    /// Time left as hh:mm:ss, with the days in front from a day up (2d 03:04:05).
    /// </summary>
    public string GetTimeFull()
    {
        var left = TimeSpan.FromSeconds(RemainingSeconds);
        string time = string.Format("{0:00}:{1:00}:{2:00}", left.Hours, left.Minutes, left.Seconds);
        return left.Days > 0 ? left.Days + "d " + time : time;
    }
}
