/*
 * Drives a LocalCountDown toward a fixed stop moment and copies its time text into a Text field,
 * clearing it on completion; the seconds left are recomputed and the countdown restarted on Start
 * and on each resume.
 */
using System;
using System.Security.AccessControl;
using UnityEngine;
using UnityEngine.UI;

public class CountDownUSDependence : MonoBehaviour
{
    public Text TxtShow;
    public LocalCountDown Local;

    private void Awake()
    {
        Local.OnTick += () =>
        {
            TxtShow.text = Local.GetTime();
        };

        Local.OnComplete += () =>
        {
            TxtShow.text = string.Empty;
        };
    }

    private void Start()
    {
        Local.StopAllCoroutines();
        Local.MaxTime = GetTime();
        Local.StartCountDown(true);
    }

    void OnApplicationPause(bool isPause)
    {
        if (!isPause)
        {
            Local.StopAllCoroutines();
            Local.MaxTime = GetTime();
            Local.StartCountDown(true);
        }
    }


    [ContextMenu("test time")]
    public int GetTime()
    {

        DateTime now = DateTime.Now;
        DateTime stop = DateTime.ParseExact("5/7/2018", "d/M/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        // Whole seconds left until the stop moment, truncated toward zero; negative once the clock
        // is past it.
        return (int)(stop - now).TotalSeconds;
    }
}
