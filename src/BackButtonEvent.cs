/*
 * Runs an inspector-assigned UnityEvent when a back button is clicked.
 */
using UnityEngine;

public class BackButtonEvent : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent BackEvent;

    public void BackButtonClicked()
    {
        if (BackEvent != null) BackEvent.Invoke();
    }
}
