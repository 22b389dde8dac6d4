using Sydelio.Common;
using UnityEngine;

/// <summary>
/// Analytics user properties. There is no analytics service here, so they go to the log.
/// </summary>
public class FirebaseService : MonoService<FirebaseService>
{
    public void SetUserProperty(string name, string value)
    {
        Debug.Log(string.Format("Analytics: user property {0}={1}", name, value));
    }
}
